/*
 * Scales this object uniformly so its normalWidth by normalHeight design area covers the effective
 * screen, cropping the overflowing axis.
 */
using UnityEngine;

public class FillScreenRelative : ResolutionAdjustment
{
    public float normalWidth = 1536;
    public float normalHeight = 2048;
	
	public override void BBAdjustToNewResolution()
	{
		Rect r = ResolutionAdjustment.fillScreen(new Rect(0.0f, 0.0f, normalWidth, normalHeight), transform);
		transform.localScale = new Vector3(r.width / normalWidth, r.height / normalHeight, transform.localScale.z);		
	}
}
