/*
 * On click, moves the enclosing panel out and shows the main popup half a second later, using
 * restart texts from the config. Confirming calls restart on the game controller after another
 * half second; declining does nothing.
 */
using UnityEngine;

public class BBActionRestartBook : MonoBehaviour
{
	private void OnClick()
	{
		// move our panel out and load the popup
		this.SendMessageUpwards("movePanelOut", SendMessageOptions.DontRequireReceiver);
		base.Invoke("showPopup", 0.5f);
	}

	private void showPopup()
	{
		// show a popup with a button
		BBPopupPanel popup = BBPopupPanel.mainPopup();
		popup.setMainContent(BBConfigManager.instance.stringForKey("restart book"));
		popup.setButtonLabel(0, BBConfigManager.instance.stringForKey("restart yes"));
		// Button 0 confirms and button 1 declines; each index gets its label and its action.
		popup.setButtonAction(0, () => { this.okDidPress(); });
		popup.setButtonLabel(1, BBConfigManager.instance.stringForKey("restart no"));
		popup.setButtonAction(1, () => { this.noDidPress(); });
		popup.show();
	}

	public void okDidPress()
	{
		BBGameController.instance.Invoke("restart", 0.5f);
	}

	public void noDidPress()
	{
	}
}
