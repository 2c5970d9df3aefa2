/*
 * Slides and rotates a panel between a parked pose and a shown pose in local space, animating
 * through BBAnimationHelper.lerpMe. slideIn first broadcasts unsmashPanel and panelWillAppear so
 * children are active before any motion, and on completion subscribes to
 * BBCloseSettingsNotification. That notification calls slideOut, which unsubscribes, animates back
 * and ends by broadcasting smashPanel. Because the subscription is made only once slide-in
 * finishes, a close notification reaches only a fully shown panel.
 */
using UnityEngine;


public class BBPanelSlider : MonoBehaviour 
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	public Vector3 startRotation;
	public Vector3 endRotation;
	public bool linearSlide;
	public float slideInTime = 0.45f;
	public float slideOutTime = 0.35f;
	public bool unsmashOnSlide = true;
	public bool slideOutOnNotification = true;
	public bool parkOnStart = true;
	
	void Start()
	{
		// parkOnStart picks the initial pose: the start pose when true, the end pose when false.
		if(parkOnStart)
		{
			transform.localPosition = startPosition;
			transform.localEulerAngles = startRotation;
		}
		else
		{
			transform.localPosition = endPosition;
			transform.localEulerAngles = endRotation;
		}
	}
	
	
	void slideIn()
	{
		gameObject.BroadcastMessage("unsmashPanel",SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("panelWillAppear",SendMessageOptions.DontRequireReceiver);
		BBAnimationHelper.lerpMe( slideInTime,
			(float lerpValue)=>
			{
				// The linear branch places the panel purely from lerpValue between fixed
				// endpoints; the other branch lerps from the current pose on each step, so
				// progress compounds and eases into the target.
				if(linearSlide)
				{
					transform.localPosition = Vector3.Lerp (startPosition, endPosition, lerpValue);
					transform.localEulerAngles = Vector3.Lerp(startRotation, endRotation, lerpValue);
				}
				else
				{
					transform.localPosition = Vector3.Lerp (transform.localPosition, endPosition, lerpValue);
					transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, endRotation, lerpValue);
				}
			},
			()=>
			{
				// Widgets are marked changed only once the motion stops, so they rebuild at the
				// final pose.
				gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
				if(slideOutOnNotification)
				{
					BBNotificationServer.instance.addObserver(gameObject,"BBCloseSettingsNotification");
				}
			});
	}
	
	public void BBCloseSettingsNotification()
	{
		slideOut();
	}
	
	void slideOut()
	{
		gameObject.BroadcastMessage("panelWillDisappear",SendMessageOptions.DontRequireReceiver);
		if(slideOutOnNotification)
		{
			// Mirrors the subscription made in slideIn's completion callback.
			BBNotificationServer.instance.removeObserver(gameObject,"BBCloseSettingsNotification");
		}
		BBAnimationHelper.lerpMe( slideOutTime,
			(float lerpValue)=>
			{
				if(linearSlide)
				{
					transform.localPosition = Vector3.Lerp (endPosition, startPosition, lerpValue);
					transform.localEulerAngles = Vector3.Lerp(endRotation, startRotation, lerpValue);
				}
				else
				{
					transform.localPosition = Vector3.Lerp (transform.localPosition, startPosition, lerpValue);
					transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, startRotation, lerpValue);
				}
			},
			()=>
			{
				gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
				gameObject.BroadcastMessage("smashPanel",SendMessageOptions.DontRequireReceiver);
			});
	}
}
