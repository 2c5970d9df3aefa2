/*
 * Scales the object uniformly so its normalWidth by normalHeight design area fits within the
 * screen, leaving z scale alone.
 */
using UnityEngine;

public class FitScreenRelative : ResolutionAdjustment
{
    public float normalWidth = 768;
    public float normalHeight = 1024;
	
	public bool useEffectiveScale;
	
	public override void BBAdjustToNewResolution()
	{
		// With useEffectiveScale, screen size is first divided by the combined scale of adjusted
		// ancestors, so their scaling is not applied twice; otherwise raw pixel size is used.
		if(useEffectiveScale) 
		{
			Rect r = ResolutionAdjustment.fitToScreen(new Rect(0.0f, 0.0f, normalWidth, normalHeight), transform);
			transform.localScale = new Vector3(r.width / normalWidth, r.height / normalHeight, transform.localScale.z);
		}
		else
		{
			Rect r = ResolutionAdjustment.fitToScreen(new Rect(0.0f, 0.0f, normalWidth, normalHeight), Screen.width, Screen.height);
			transform.localScale = new Vector3(r.width / normalWidth, r.height / normalHeight, transform.localScale.z);	
		}
					
	}
}
