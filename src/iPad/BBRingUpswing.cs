/*
 * Swings the marker from wherever it rests toward stoppingAngle, speeding up each frame by power ×
 * powerFactor degrees per second per second. On passing the stop, it snaps there, runs
 * maxAngleReachedAction and halts. degreesFromStrike gives the absolute distance between the
 * marker's angle and strikeCenter.
 */
using System;
using UnityEngine;

public class BBRingUpswing : MonoBehaviour
{
	public GameObject marker;
	public float strikeCenter;

	public bool forward = true;

	public float maxAngle = 270.0f;
	public float speed = 10.0f;
	public float powerFactor = 50.0f;		// .... possiblility only
	
	public bool isMoving;
	public bool stopAutomatically;
	
	public float zAngle;
	public float stoppingAngle;
	public float power;
	public Action maxAngleReachedAction;

	private float actualSpeed;

	public void startUpswing()
	{
		this.stoppingAngle = this.maxAngle;
		this.actualSpeed = this.speed;

		if (this.stopAutomatically)
		{
			// stopAutomatically stops within 30 degrees either side of strikeCenter, capped at
			// maxAngle; for example, center 90 with a roll of 25 stops at 115.
			this.stoppingAngle = this.strikeCenter + UnityEngine.Random.Range(-30.0f, 30.0f);

			// make sure it doesn't go past max
			if (this.stoppingAngle > this.maxAngle)
				this.stoppingAngle = this.maxAngle;
		}

		// Starts from the marker's current pose, mapped into -180..180 to match the signed angles
		// used by the stop comparisons.
		this.zAngle = this.marker.transform.localEulerAngles.z;
		if (this.zAngle > 180.0f)
			this.zAngle = this.zAngle - 360.0f;

		this.isMoving = true;
	}

	public void stopUpswing()
	{
		this.isMoving = false;
	}

	public float degreesFromStrike()
	{
		return Mathf.Abs(this.strikeCenter - this.zAngle);
	}

	public void Update()
	{
		if (this.isMoving == false)
			return;
		
		// Speed grows linearly over time. For example, with power 1, powerFactor 50 and speed 10,
		// speed reaches about 60 after one second.
		this.actualSpeed += (this.power * this.powerFactor) * Time.deltaTime;
		float moveDistance = this.actualSpeed * Time.deltaTime;

		Vector3 myEuler = this.marker.transform.localEulerAngles;

		// move us
		if (this.forward)
		{
			// Forward lowers the angle here, the opposite direction to the downswing's forward.
			this.zAngle -= moveDistance;

			if (this.zAngle < this.stoppingAngle)
			{
				this.zAngle = this.stoppingAngle;

				if (this.maxAngleReachedAction != null)
					this.maxAngleReachedAction();

				this.isMoving = false;
			}
		}
		else
		{
			this.zAngle += moveDistance;

			if (this.zAngle > this.stoppingAngle)
			{
				this.zAngle = this.stoppingAngle;

				if (this.maxAngleReachedAction != null)
					this.maxAngleReachedAction();
				
				this.isMoving = false;
			}
		}

		myEuler.z = this.zAngle;
		this.marker.transform.localEulerAngles = myEuler;
	}
}
