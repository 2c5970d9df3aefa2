/*
 * Posts notification either on touch-down when notifyOnDown is set, or 0.1 seconds after a click
 * otherwise, so only one handler ever acts.
 */
using UnityEngine;

public class BBActionSendNotification : MonoBehaviour
{
	public string notification = "BBToggleMute";
	public bool notifyOnDown;

	private void OnClick()
	{
		if (this.notifyOnDown)
			return;

		base.Invoke("doNotify", 0.1f);
	}

	private void OnPress(bool pressed)
	{
		if (!this.notifyOnDown)
			return;
		if (!pressed)
			return;

		this.doNotify();
	}

	private void doNotify()
	{
		BBNotificationServer.instance.postNotification(this.notification);
	}
}
