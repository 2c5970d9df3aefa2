/*
 * Animates one fist. startPunch fades the fist in over punchTime with ease-in while rotating this
 * object by zRotation and moving the fist by movement. It then shows the bang, posts notification,
 * and half a second later restores the rest pose and hides fist and bang. Start captures that rest
 * pose for both steps.
 */
using UnityEngine;

public class BBPuncher : MonoBehaviour
{
	public UISprite fist;
	public UISprite bang;
	public string notification;

	public float punchTime;
	public float zRotation = 18.0f;
	public Vector3 movement = Vector3.zero;

	private Vector3 startPos;
	private Vector3 startRot;

	/// <summary>
	/// Until this runs, startPos and startRot are zero, so a punch started earlier would animate
	/// from the origin.
	/// </summary>
	private void Start()
	{
		// get loco
		this.startPos = this.fist.transform.localPosition;
		this.startRot = this.transform.localEulerAngles;

		this.resetPunch();
	}

	private void resetPunch()
	{
		// put away
		this.fist.transform.localPosition = this.startPos;
		this.transform.localEulerAngles = this.startRot;

		// fist goes dark
		Color fistColor = this.fist.color;
		fistColor.a = 0.0f;
		this.fist.color = fistColor;

		// hide bang
		Color bangColor = this.bang.color;
		bangColor.a = 0.0f;
		this.bang.color = bangColor;
	}

	public void startPunch()
	{
		// begin callout
		Color fistColor = this.fist.color;
		// Alpha is zeroed first so every punch fades in from invisible. The lambda below reuses
		// and mutates this captured copy.
		fistColor.a = 0.0f;
		this.fist.color = fistColor;

		Vector3 endPos = this.startPos + this.movement;
		Vector3 endRot = this.startRot;
		endRot.z += this.zRotation;

		BBAnimationHelper.lerpMe(this, this.punchTime,
		                     (float lerpValue) => {
			// fade fist in
			fistColor.a = Mathf.Lerp(0.0f, 1.0f, lerpValue);
			this.fist.color = fistColor;

			// rotate fist
			this.transform.localEulerAngles = Vector3.Lerp(this.startRot, endRot, lerpValue);

			// move fist
			this.fist.transform.localPosition = Vector3.Lerp(this.startPos, endPos, lerpValue);
		}, () => {

			// show bang
			Color bangColor = this.bang.color;
			bangColor.a = 1.0f;
			this.bang.color = bangColor;

			// post the notification
			BBNotificationServer.instance.postNotification(this.notification);
			// The bang stays visible for half a second before resetPunch hides it and puts the
			// fist back.
			BBAnimationHelper.playAfterDelay(this, 0.5f, () => { this.resetPunch(); });
		}, BBAnimationHelper.instance.easeIn);
	}
}
