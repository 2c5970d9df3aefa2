/*
 * Fades the listed widgets' alpha from 0 to 1 over fadeInTime at Start when fadeInAtStart is set;
 * fadeOut runs the reverse over the same duration. Only alpha changes, and each widget keeps its
 * RGB.
 */
using UnityEngine;

public class BBWidgetFader : MonoBehaviour
{
	public UIWidget[] widgetsToFade;
	public float fadeInTime = 0.35f;
	public bool fadeInAtStart = true;

	private void Start()
	{
		if (this.fadeInAtStart)
			this.fadeIn();
	}

	private void fadeIn()
	{
		float alpha = 0.0f;
		// Zeroed at once so the widgets don't show at full opacity before the first lerp frame.
		this.setWidgetsAlpha(alpha);
		BBAnimationHelper.lerpMe(this, fadeInTime, (float lerpValue) => {
			// update our alpha value
			alpha = Mathf.Lerp(0.0f, 1.0f, lerpValue);
			setWidgetsAlpha(alpha);
		}, () => {
			// Forced in the completion so the fade ends at exactly full opacity.
			setWidgetsAlpha(1.0f);
		});
	}

	private void fadeOut()
	{
		float alpha = 1.0f;
		this.setWidgetsAlpha(alpha);
		BBAnimationHelper.lerpMe(this, fadeInTime, (float lerpValue) => {
			// update our alpha value
			alpha = Mathf.Lerp(1.0f, 0.0f, lerpValue);
			setWidgetsAlpha(alpha);
		}, () => {
			setWidgetsAlpha(0.0f);
		});
	}

	public void setWidgetsAlpha(float alpha)
	{
		for (int i = 0; i < this.widgetsToFade.Length; ++i)
		{
			// update our colors
			Color color = this.widgetsToFade[i].color;
			color.a = alpha;
			this.widgetsToFade[i].color = color;
		}
	}
}
