/*
 * A popup button whose click first runs its own optional action and then parentAction.
 * BBPopupPanel.bootstrap sets parentAction to dismiss the popup.
 */
using System;
using UnityEngine;

public class BBPopupButton : GamepadControlledButton {

	public BBTextMesh textArea;
	public UISlicedSprite backgroundImageArea;
	public BBGradientQuad quad;
	
	
	public Action theAction;
	public Action parentAction;
	
	
	public void setLabel(string content) {
		this.textArea.setContent(content);
	}
	
	public void setAction(Action content) {
		this.theAction = content;
	}
	
	public void OnClick() {
		Debug.Log("ONCLICK IN THE BUTTOn");
		if (this.theAction != null) {
			this.theAction();
		}
		
		// Unlike theAction, this call has no null check, so parentAction must already be assigned
		// before a click.
		this.parentAction();
		
	}
	
	public void setGamepadBSprite(bool isBSprite) {
	}

	
}
