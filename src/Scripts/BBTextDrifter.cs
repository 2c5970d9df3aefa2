/*
 * Moves a rendered text object away and can fade it out. drift makes the material fully opaque
 * and, after driftStartDelay, calls beginDrift. beginDrift eases localPosition from the origin to
 * driftOffset over driftTime. When fadeOut is set, it lowers alpha from 1 to 0 on the same curve.
 * driftDidEndAction receives the GameObject when the lerp finishes.
 */
using UnityEngine;
using System;

public class BBTextDrifter : MonoBehaviour {

	// *******************************************************************
	// *******************************************************************
	// *******************************************************************
	
	public float	driftStartDelay	= 1.0f;	
	
	public Vector3	driftOffset		= Vector3.zero;
	public float	driftTime		= 3.5f;
	
	public bool		fadeOut			= true;
	
	public Action<GameObject>	driftDidEndAction;
	// *******************************************************************
	// *******************************************************************
	// *******************************************************************
	
	private Transform	myTransform;
	
	// *******************************************************************
	// *******************************************************************
	// *******************************************************************
	
	public void drift() {
		
		
		// Cached here for the lerp callback, so beginDrift depends on drift having run first.
		myTransform				= this.transform;
		
		Color theColor = this.renderer.material.color;
		theColor.a = 1.0f;
		this.renderer.material.color = theColor;
		
		BBAnimationHelper.playAfterDelay(this, driftStartDelay, delegate { 
			beginDrift(); 
		} );
		
	}
	
	private void beginDrift() {
		
		// Captured once, so each frame changes only alpha and keeps the RGB from the start of the
		// drift.
		Color theColor = this.renderer.material.color;
		
		
		// Motion always starts at the local origin, not at the current position.
		Vector3		start		= Vector3.zero;
		Vector3		end			= start + driftOffset;
		
		BBAnimationHelper.lerpMe(this, driftTime, delegate(float lerpValue) {
			myTransform.localPosition = Vector3.Lerp(start, end, lerpValue);
			if(fadeOut == true) {
				theColor.a = Mathf.Lerp(1.0f, 0.0f, lerpValue);
				this.renderer.material.color = theColor;
			}
			}, delegate { 
			if(driftDidEndAction != null) {
				driftDidEndAction(this.gameObject);
			}
			}, BBAnimationHelper.instance.easeIn);
		
		
	}
}
