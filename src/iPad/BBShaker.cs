/*
 * Shakes this object's local position when one of three camera-shake notifications arrives, each
 * using its own magnitude and duration. startShake records the rest position and runs a coroutine.
 * Every frame until time seconds pass, it places the object at a random point within mag of that
 * rest position, then restores it. isShaking turns requests made during a shake into no-ops.
 */
using System;
using UnityEngine;
using System.Collections;

public class BBShaker : MonoBehaviour
{
	public float magnitude = 2.0f;
	public float shakeTime = 0.5f;

	public float bigMagnitude = 2.0f;
	public float bigShakeTime = 0.5f;
	public float smallMagnitude = 2.0f;
	public float smallShakeTime = 0.5f;

	private float shakeInterval = 0.1f;
	private int shakeIndex;
	private bool isShaking;

	private Vector3 endPosition;

	public void Start()
	{
		// The handler methods below carry the same names as these three notifications.
		BBNotificationServer.instance.addObserver(base.gameObject, "BBCameraShake");
		BBNotificationServer.instance.addObserver(base.gameObject, "BBCameraShakeBig");
		BBNotificationServer.instance.addObserver(base.gameObject, "BBCameraShakeSmall");
	}

	public void BBCameraShake()
	{
		this.startShake(this.magnitude, this.shakeTime);
	}

	public void BBCameraShakeBig()
	{
		this.startShake(this.bigMagnitude, this.bigShakeTime);
	}

	public void BBCameraShakeSmall()
	{
		this.startShake(this.smallMagnitude, this.smallShakeTime);
	}

	public void startShake(float mag, float time)
	{
		if (this.isShaking)
			return;

		// Recorded only when idle, so a displaced position is never saved as the rest point.
		this.endPosition = this.transform.localPosition;
		StartCoroutine(shake(mag, time));
	}

	public IEnumerator shake(float mag, float time)    
	{
		this.isShaking = true;

		// run through our lerpTime in unity standard lerping - allowing us to show it off but not repeat so much animation code
		float startTime = Time.time;
		float lerpLength = time;
		// currLerp is refreshed before each move, so one more jittered frame follows after time
		// has elapsed before the loop exits.
		float currLerp = (Time.time - startTime) / lerpLength;
		
		while (currLerp <= 1.0f)
		{
			// currLerp is our lerp value
			currLerp = (Time.time - startTime) / lerpLength;
			this.transform.localPosition = UnityEngine.Random.insideUnitSphere * mag + this.endPosition;
			yield return null;
		}

		this.transform.localPosition = this.endPosition;
		this.isShaking = false;
	}

	/// <summary>
	/// Stepwise variant: each step lerps linearly over shakeInterval to a random offset within
	/// magnitude and counts shakeIndex down. The step at index 0 returns to endPosition and clears
	/// isShaking. It relies on endPosition and shakeIndex being set beforehand.
	/// </summary>
	public void shakeOneDirection()
	{
		Vector3 randomMovement = UnityEngine.Random.insideUnitSphere * this.magnitude;
		Vector3 startMovement = this.transform.localPosition;
		Vector3 endMovement = this.endPosition + randomMovement;

		if (this.shakeIndex == 0)
			endMovement = this.endPosition;

		BBAnimationHelper.lerpMe(this, this.shakeInterval,
		             delegate(float lerpValue)
		{
			this.transform.localPosition = Vector3.Lerp(startMovement, endMovement, lerpValue);
		},
		             delegate()
		{
			if (this.shakeIndex == 0)
			{
				this.isShaking = false;
			}
			else
			{
				--this.shakeIndex;
				this.shakeOneDirection();
			}
		}, BBAnimationHelper.instance.linear);
	}
}
