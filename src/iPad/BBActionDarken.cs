/*
 * On press, pulses the colors of an optional widget and an optional gradient quad. Each is lerped
 * over time seconds to a copy with darknessFactor added to its RGB channels, then lerped back over
 * the same time. The two pulses run side by side. isAnimating blocks new presses until a pulse's
 * return leg clears it.
 */
using UnityEngine;

public class BBActionDarken : MonoBehaviour
{
	public UIWidget theWidget;
	public BBGradientQuad theQuad;

	public float darknessFactor = 0.3f;
	public float time = 0.1f;
	private bool isAnimating;

	private void OnPress(bool pressed)
	{
		// don't do anything if it's not pressed
		if (pressed == false)
			return;

		// don't start if we're already animating
		if (this.isAnimating)
			return;

		// Set before either animation starts, so a press that arrives mid-pulse is ignored.
		this.isAnimating = true;

		this.darkenWidget();
		this.darkenQuad();
	}

	public void darkenQuad()
	{
		if (this.theQuad == null)
			return;

		// darken
		Color originalColor = this.theQuad.colorA;
		// Color is a struct, so newColor is an independent copy; the quad keeps colorA until the
		// first lerp frame writes it.
		Color newColor = this.theQuad.colorA;
		newColor.r += this.darknessFactor;
		newColor.g += this.darknessFactor;
		newColor.b += this.darknessFactor;

		BBAnimationHelper.lerpMe(this.time, delegate (float lerpValue) {
			this.theQuad.setSolidColor(Color.Lerp(originalColor, newColor, lerpValue));
		}, delegate () {
			// then bring it back
			BBAnimationHelper.lerpMe(this.time, delegate (float lerpValue) {
				this.theQuad.setSolidColor(Color.Lerp(newColor, originalColor, lerpValue));
			}, delegate () {
				this.isAnimating = false;
			});
		});
	}

	public void darkenWidget()
	{
		if (this.theWidget == null)
			return;

		// darken
		Color originalColor = this.theWidget.color;
		Color newColor = this.theWidget.color;
		newColor.r += this.darknessFactor;
		newColor.g += this.darknessFactor;
		newColor.b += this.darknessFactor;

		BBAnimationHelper.lerpMe(this.time, delegate (float lerpValue) {
			this.theWidget.color = Color.Lerp(originalColor, newColor, lerpValue);
		}, delegate () {
			// then bring it back
			BBAnimationHelper.lerpMe(this.time, delegate (float lerpValue) {
				this.theWidget.color = Color.Lerp(newColor, originalColor, lerpValue);
			}, delegate () {
				// The widget snaps to its exact starting color, so repeated pulses cannot drift.
				// The quad path ends on its last lerp frame instead.
				this.theWidget.color = originalColor;
				this.isAnimating = false;
			});
		});
	}
}
