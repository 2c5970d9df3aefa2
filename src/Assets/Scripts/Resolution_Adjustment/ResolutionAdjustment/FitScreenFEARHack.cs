/*
 * Scales the object uniformly so its normalWidth by normalHeight design area fits inside the
 * effective screen, keeping z scale, whether the screen is portrait or landscape.
 */
using UnityEngine;

public class FitScreenFEARHack : ResolutionAdjustment
{
    public float normalWidth = 768;
    public float normalHeight = 1024;
	
	public override void BBAdjustToNewResolution()
	{
		if(Screen.height > Screen.width)
		{
			// it's a phone
			Rect r = ResolutionAdjustment.fitToScreen(new Rect(0.0f, 0.0f, normalWidth, normalHeight), transform);
			transform.localScale = new Vector3(r.width / normalWidth, r.height / normalHeight, transform.localScale.z);
			return;
		}
		
		// When width equals height, neither branch runs and the existing scale stays untouched.
		if(Screen.height < Screen.width)
		{
			// tablet
			Rect r = ResolutionAdjustment.fitToScreen(new Rect(0.0f, 0.0f, normalWidth, normalHeight), transform);
			transform.localScale = new Vector3(r.width / normalWidth, r.height / normalHeight, transform.localScale.z);
			return;
		}
							
	}
}
