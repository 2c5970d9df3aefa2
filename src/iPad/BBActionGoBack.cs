/*
 * On click, posts EndConfettiPoppers and asks the master layout to navigate according to
 * actionType; unrecognised values fall back to goBack.
 */
using UnityEngine;

public class BBActionGoBack : MonoBehaviour
{
	private bool _clicked;
	public GoBackType actionType;				// defaults to DEFAULT

	private void OnClick()
	{
		if (this._clicked)
			return;

		BBNotificationServer.instance.postNotification("EndConfettiPoppers");

		this._clicked = true;

		switch (this.actionType)
		{
		case GoBackType.DEFAULT:
			BBMasterLayout.instance.goBack();
			break;

		case GoBackType.RESTART_SECTION:
			BBMasterLayout.instance.goBackToSectionStart();
			break;

		case GoBackType.GO_BACK_SECTION:
			BBMasterLayout.instance.goBackToPreviousSection();
			break;

		case GoBackType.SKIP_TO_END:
			BBMasterLayout.instance.goToSectionEnd();
			break;

		default:
			BBMasterLayout.instance.goBack();
			break;
		}

		// _clicked drops further clicks until this re-enables them one second later.
		base.Invoke("unclick", 1.0f);
	}

	public void unclick()
	{
		this._clicked = false;
	}
}
