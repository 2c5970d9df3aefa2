/*
 * Zooms the map through its uniform local scale. With a gamepad the scale is pinned to a value
 * derived from the effective screen height. Otherwise the mouse wheel adds to the scale and a
 * two-finger pinch multiplies it, both clamped to an overshoot range. When the wheel is idle, a
 * half-second lerp pulls any scale outside minScale..maxScale back inside. dirty tells the pinch
 * code whether the stored touch positions come from the previous frame.
 */
using UnityEngine;

public class BBMapScale : MonoBehaviour
{

	public float maxScale = 6f;
	public float minScale = 1f;
	public float bounceFactor = 0.5f;
	public float gamepadScale = 2.5f;
	
	private GameObject scaleTarget;
		
	private bool dirty;
	
	public GameObject scaleSource;

	private bool snapping = false;
	
	// Use this for initialization
	void Start ()
	{
		scaleTarget = gameObject;
	}	
	
	public void resetScale()
	{
		scaleTarget.transform.localScale = Vector3.one * minScale;
	}
	
	public void initScale()
	{
		scaleTarget = gameObject;

		// Screen height divided by the source's y scale: a 1080-pixel screen with a source y scale
		// of 2 gives 540.
		scaleTarget.transform.localScale = Vector3.one * (Screen.height / scaleSource.transform.localScale.y);
	}

	
	// Update is called once per frame
	void Update ()
	{

		if(GamepadController.instance.gamepadIsActive)
		{
			float refResHeightFactor = ResolutionAdjustment.effectiveScreenHeight(transform);
			// For example, gamepadScale 2.5 with an effective height of 1024 gives 2.5 * 2 = 5.
			scaleTarget.transform.localScale = Vector3.one * (gamepadScale * (refResHeightFactor / 512));
			return;
		}
		
		// if we're snapping, leave it alone
		if(snapping == true)
		{
			return;
		}



		// Mouse path: scrolling zooms immediately; once the wheel is idle, an out-of-range scale
		// starts a snap back.
		if(Input.touchCount == 0)
		{
			if(Input.GetAxis("Mouse ScrollWheel") != 0f )
			{
				handleScaleMouse();
				dirty = true;
				return;
			}
			else
			{
				if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
				{
					dirty = false;
				}
				
				// snapping makes Update return early until the lerp's completion callback clears
				// it, so no new snap or input is applied meanwhile.
				if(scaleTarget.transform.localScale.x < minScale)
				{
					snapping = true;
					BBAnimationHelper.lerpMe(this, 0.5f, (lerpValue)=>{
						scaleTarget.transform.localScale = Vector3.Lerp(scaleTarget.transform.localScale,Vector3.one * minScale, lerpValue);
					}, ()=>{
						snapping = false;
					});
					

					
				}
				
				if(scaleTarget.transform.localScale.x > maxScale)
				{
					snapping = true;
					BBAnimationHelper.lerpMe(this, 0.5f, (lerpValue)=>{
						scaleTarget.transform.localScale = Vector3.Lerp(scaleTarget.transform.localScale,Vector3.one * maxScale, lerpValue);
					}, ()=>{
						snapping = false;
					});
				}
			}
			
			
		}

		if(Input.touchCount == 2)
		{

			handleDoubleTouch();
			dirty = true;
			return;

		}
		


		// Any frame without a scroll or pinch resets dirty, so the next pinch frame only records
		// start positions.
		dirty = false;

	}

	private void handleScaleMouse()
	{
		// With min 1, max 6 and bounce 0.5 the scale may overshoot down to 0.5 and up to 9. A
		// scroll of 0.3 from 8.8 is clamped to 9.
		float factor = Input.GetAxis("Mouse ScrollWheel");
		
		if(scaleTarget.transform.localScale.x + factor < minScale * bounceFactor)
		{
			scaleTarget.transform.localScale = new Vector3(minScale * bounceFactor, minScale * bounceFactor, minScale * bounceFactor);
		}
		else
		if(scaleTarget.transform.localScale.x + factor > maxScale + (maxScale * bounceFactor))
		{
			scaleTarget.transform.localScale = new Vector3(maxScale + (maxScale * bounceFactor), maxScale + (maxScale * bounceFactor), maxScale + (maxScale * bounceFactor));
		}
		else
		{
			scaleTarget.transform.localScale = new Vector3(scaleTarget.transform.localScale.x + factor,scaleTarget.transform.localScale.y+ factor,scaleTarget.transform.localScale.z+ factor);
		}


		
		
	}

	/// <summary>
	/// Finger positions from the previous pinch frame; z is always 0.
	/// </summary>
	Vector3 downLocation0;
	Vector3 downLocation1;
	Vector2 downLocationDifference;
	
	private void handleDoubleTouch()
	{
		Debug.Log("handleDoubleTouch");
		
		Vector2 touch1 = Input.GetTouch(0).position;
		Vector2 touch2 = Input.GetTouch(1).position;
		
		// The first pinch frame only records both positions, because there is no earlier span to
		// compare against.
		if(dirty == false)
		{
			downLocation0 = new Vector3(touch1.x, touch1.y,0);
			downLocation1 = new Vector3(touch2.x, touch2.y,0);
			return;
		}		
		
		Vector3 previousSpan = downLocation0 - downLocation1;
		float previousDistance = previousSpan.magnitude;
		
		Vector2 currentSpan = touch1 - touch2;
		float currentDistance = currentSpan.magnitude;
		
		// Ratio of finger spans: fingers moving from 100 to 150 pixels apart give 1.5, so scale 2
		// becomes 3.
		float factor = currentDistance / previousDistance;
		
		if(scaleTarget.transform.localScale.x * factor  < minScale * bounceFactor)
		{
			scaleTarget.transform.localScale = new Vector3(minScale * bounceFactor, minScale * bounceFactor, minScale * bounceFactor);
		}
		else
		if(scaleTarget.transform.localScale.x * factor > maxScale + (maxScale * bounceFactor))
		{
			scaleTarget.transform.localScale = new Vector3(maxScale + (maxScale * bounceFactor), maxScale + (maxScale * bounceFactor), maxScale + (maxScale * bounceFactor));
		}
		else
		{
			scaleTarget.transform.localScale = scaleTarget.transform.localScale * factor;
		}

		// Stored every frame, so each frame's ratio is relative to the last frame, not to the
		// start of the pinch.
		downLocation0 = new Vector3(touch1.x, touch1.y,0);
		downLocation1 = new Vector3(touch2.x, touch2.y,0);
		
		
	}
}
