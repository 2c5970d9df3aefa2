/*
 * Sets localScale x and y directly to the size of the largest screen-proportioned rectangle that
 * fits the effective screen.
 */
using UnityEngine;

public class FillScreenStretch : ResolutionAdjustment
{
	public override void BBAdjustToNewResolution()
	{
		Rect r = ResolutionAdjustment.fitToScreen(new Rect(0.0f, 0.0f, Screen.width, Screen.height), transform);			
		transform.localScale = new Vector3( r.width, r.height, transform.localScale.z);		
	}
}
