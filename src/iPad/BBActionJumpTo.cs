/*
 * On click, posts EndConfettiPoppers and loads jumpSection, recording a jumpback first when asked.
 * When a panel is set, the jump waits until that panel has moved out. Clicks are ignored for one
 * second after each accepted one.
 */
using UnityEngine;

public class BBActionJumpTo : MonoBehaviour
{
	public int jumpSection = 4000;

	public BBPanelMover panelToMoveOut;
	public bool rememberJumpback;
	public bool showSpin;

	private bool _clicked;

	private void OnClick()
	{
		if (this._clicked)
			return;

		this._clicked = true;

		BBNotificationServer.instance.postNotification("EndConfettiPoppers");

		if (this.panelToMoveOut != null)
			this.panelToMoveOut.movePanelOut(() => {
				this.doJump();
			});
		else
			this.doJump();
		
		base.Invoke("unclick", 1.0f);
	}

	public void unclick()
	{
		this._clicked = false;
	}

	public void doJump()
	{
		if (this.rememberJumpback)
			BBMasterLayout.instance.rememberSectionForJumpback();

		BBMasterLayout.instance.loadSection(this.jumpSection);
	}
}
