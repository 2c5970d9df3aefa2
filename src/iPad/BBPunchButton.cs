/*
 * Slides a button between its laid-out position and a parked spot xMovement units to the left.
 * Clicks are reported upward as selectPunchButton with the button itself, so a parent can call
 * select or deselect to recolor its sprite.
 */
using UnityEngine;

public class BBPunchButton : MonoBehaviour
{
	public Color unSelectedColor;
	public Color selectedColor;
	public UISprite mySprite;

	public float power = 1.0f;

	public float xMovement = 250.0f;
	public float moveTime = 1.0f;			// animation time
	private Vector3 showPosition;
	private Vector3 parkPosition;

	/// <summary>
	/// Must run before showButton or hideButton, because both lerp between the positions captured
	/// here; the button is also parked at once. For example, laid out at x 100 with xMovement 250,
	/// it parks at x -150.
	/// </summary>
	public void setup()
	{
		this.showPosition = this.transform.localPosition;
		this.parkPosition = this.transform.localPosition; 
		this.parkPosition.x -= this.xMovement;

		this.transform.localPosition = this.parkPosition;
	}

	public void showButton()
	{
		// The unclamped lerp allows the curve to overshoot, and the completion snaps the button
		// exactly onto showPosition.
		BBAnimationHelper.lerpMe(this, moveTime, (float lerpValue) => { this.transform.localPosition = BBAnimationHelper.lerpNoClamp(this.parkPosition, this.showPosition, lerpValue); }, () => { this.transform.localPosition = this.showPosition; });
	}

	public void hideButton()
	{
		BBAnimationHelper.lerpMe(this, moveTime, (float lerpValue) => { this.transform.localPosition = BBAnimationHelper.lerpNoClamp(this.showPosition, this.parkPosition, lerpValue); }, () => { this.transform.localPosition = this.parkPosition; });
	}

	private void OnClick()
	{
		this.SendMessageUpwards("selectPunchButton", this, SendMessageOptions.DontRequireReceiver);
	}

	public void deselect()
	{
		this.mySprite.color = this.unSelectedColor;
	}

	public void select()
	{
		this.mySprite.color = this.selectedColor;
	}
}
