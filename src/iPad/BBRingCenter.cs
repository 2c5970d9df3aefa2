/*
 * Rotates a filled ring sprite and grows its fill so the arc sits centered on startAtAngle,
 * animating from the current angle and fill over half a second.
 */
using UnityEngine;

public class BBRingCenter : MonoBehaviour
{
	public UIFilledSprite myRing;
	public bool centerOnStart;

	public float startAtAngle = 45.0f;
	public float startFill = 0.2f;

	/// <summary>
	/// Zero rotation and zero fill give the first lerp a known starting point.
	/// </summary>
	public void Awake()
	{
		// for proper lerping on BBRingCenter
		this.transform.localEulerAngles = Vector3.zero;
		this.myRing.fillAmount = 0.0f;
	}

	private void Start()
	{
		// do our initial setup
		if (this.centerOnStart)
			this.moveToCenter();
	}

	public void moveToCenter()
	{
		this.moveCenterTo(0.5f, this.startAtAngle, this.startFill);
	}

	private void moveCenterTo(float time, float centerAngle, float finalFill)
	{
		// rotate us to the center - handle rotation different
		float startFill = this.myRing.fillAmount;
		// Fill is a fraction of a full turn, so half the arc spans 180 × fill degrees. For
		// example, center 45 and fill 0.2 give a rotation of 45 - 36 = 9.
		float finalAngle = centerAngle - (180.0f * (finalFill));

		Vector3 ringEuler = this.transform.localEulerAngles;
		float startAngle = ringEuler.z;

		// Euler z is read back in 0..360; mapping values above 180 to negatives keeps the lerp on
		// the short path, so 350 becomes -10.
		if (startAngle > 180)
			startAngle -= 360;

		BBAnimationHelper.lerpMe(this, time,
		             (float lerpValue) => {
			ringEuler.z = Mathf.Lerp(startAngle, finalAngle, lerpValue);
			this.transform.localEulerAngles = ringEuler;

			// resize the ring
			this.myRing.fillAmount = Mathf.Lerp(startFill, finalFill, lerpValue);
		});
	}
}
