/*
 * Drives the marker for the downswing. moveToStart resets power and animates the marker back to
 * strikeCenter over resetTime. startDownswing sets it moving, and each Update advances zAngle by
 * speed degrees per second in the forward direction or the reverse. power tracks progress from
 * strikeCenter toward maxAngle. Once power reaches stoppingPower, the angle snaps to maxAngle,
 * power is capped, maxAngleReachedAction runs and motion stops.
 */
using System;
using UnityEngine;

public class BBRingDownswing : MonoBehaviour
{
	public GameObject marker;
	public float strikeCenter;

	public bool forward = true;
	public float resetTime = 0.5f;

	public float maxAngle = 135.0f;
	public float speed = 10.0f;

	public bool isMoving;
	public bool stopAutomatically;
	
	public float zAngle;
	public float power;
	public float stoppingPower;
	public Action maxAngleReachedAction;
	
	public void moveToStart(Action completion)
	{
		this.power = 0.0f;

		Vector3 myEuler = this.marker.transform.localEulerAngles;
		float startAngle = myEuler.z;

		if (startAngle > 180)
			startAngle -= 360;

		BBAnimationHelper.lerpMe(this, this.resetTime,
		             (float lerpValue) => {
			         myEuler.z = Mathf.Lerp(startAngle, this.strikeCenter, lerpValue);
			         this.marker.transform.localEulerAngles = myEuler;
		         },
		             () => {
			this.zAngle = this.strikeCenter;

			if (completion != null)
				completion();
		});
	}

	public void startDownswing()
	{
		this.stoppingPower = 1.0f;

		if (this.stopAutomatically)
		{
			// With stopAutomatically, the swing stops at a random power in 0.6..1.0; for example,
			// Random.value 0.5 gives 0.8.
			this.stoppingPower = 0.6f + (0.4f * UnityEngine.Random.value);
		}

		this.isMoving = true;
	}

	public void stopDownswing()
	{
		this.isMoving = false;
	}

	public void Update()
	{
		if (this.isMoving == false)
			return;

		// Power is measured before this frame's step, so it lags zAngle by one frame. InverseLerp
		// clamps it to 0..1.
		float moveDistance = this.speed * Time.deltaTime;
		Vector3 myEuler = this.marker.transform.localEulerAngles;

		// calculate power
		this.power = Mathf.InverseLerp(this.strikeCenter, this.maxAngle, this.zAngle);

		// move us
		if (this.forward)
			this.zAngle += moveDistance;
		else
			this.zAngle -= moveDistance;

		// to make the game playble and still interesting, let's get the maxed
		// swing to be the one you want...
		if (this.power >= this.stoppingPower)
		{
			// The marker jumps to maxAngle even when stoppingPower is below 1, while power keeps
			// the lower stopping value.
			this.zAngle = this.maxAngle;
			this.power = this.stoppingPower;

			if (this.maxAngleReachedAction != null)
				this.maxAngleReachedAction();

			this.isMoving = false;
		}

		myEuler.z = this.zAngle;
		this.marker.transform.localEulerAngles = myEuler;
	}
}
