/*
 * Bobs and pulses an object around the local position and scale it had at Start, with optional
 * constant spin.
 */
using UnityEngine;

public class BBEnergyBall : MonoBehaviour
{
	public float rotationSpeed;
	public float xSpeed = 2f;
	public float ySpeed = 2f;
	public float xMag = 2f;
	public float yMag = 2f;
	public float scaleSpeed = 2f;
	public float scaleMag = 2f;
	private Vector3 pos;
	private Vector3 scale;
	void Start ()
	{
		pos = transform.localPosition;
		scale = transform.localScale;
	}
	void Update ()
	{
		if(rotationSpeed != 0)
		{
			transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
		}
		
		// Offsets come from absolute time, not accumulation, so position and scale never drift.
		// With the default scaleMag of 2 the scale factor ranges from -1 to 3.
		float newX = Mathf.Sin(Time.timeSinceLevelLoad * xSpeed) * xMag;
		float newY = Mathf.Sin(Time.timeSinceLevelLoad * ySpeed) * yMag;
		float newScale = Mathf.Sin(Time.timeSinceLevelLoad * scaleSpeed) * scaleMag;
		
		transform.localScale = scale * (newScale + 1f);
		Vector3 newPos = pos;
		newPos.x += newX;
		newPos.y += newY;
		transform.localPosition = newPos;
	}
}
