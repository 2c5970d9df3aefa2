/*
 * Moves a panel between an offscreen position and the local origin with BBAnimationHelper.lerpMe,
 * by sliding, popping (scaling) or fading it. movePanelIn and movePanelOut each send
 * panelWillMove* to this GameObject before the animation and panelDidMove* when it completes.
 * Sibling components such as BBPanelMoveNotifier and BBPopupPanel react to those messages. Both
 * methods can also drive the blackout panel and the popup cameras. Move-in also broadcasts
 * updateDisplay so child content can refresh before it appears.
 */
using System;
using UnityEngine;

public class BBPanelMover : MonoBehaviour {
	public BBTransitionType transitionType;

	public float easeIn = 0.35f;
	public float easeOut = 0.35f;
	
	/// <summary>
	/// This is the local position the panel rests at while hidden; its z is reused for both the
	/// on-screen and the offscreen positions.
	/// </summary>
	public Vector3 parkingSpot;
	
	public bool moveOutOnClick = true;
	
	public bool handleBlackout = true;
	public float blackness = 0.5f;
	
	public bool handleCameraEnable = true;
	
	public bool panelIsShowing = false;
	
	/// <summary>
	/// Multiplies screen size: with fromTop, a 768-pixel-high screen and a factor of 2, the panel
	/// starts at y = 1536.
	/// </summary>
	public float offscreenDistanceFactor = 2.0f;
	
	// Use this for initialization
	void Start () {
		transform.localPosition = parkingSpot;
		

	}
	
	/// <summary>
	/// Gives the offscreen point where move-in starts and move-out ends. For pop, fadeIn or any
	/// other unlisted type it returns (0, 0, parkingSpot.z), so the panel only scales or fades and
	/// does not travel.
	/// </summary>
	public Vector3 moveInStart() {
		Vector3 position = Vector3.zero;
		position.z = parkingSpot.z;
		
		if (transitionType == BBTransitionType.fromTop) {
			position.y = Screen.height * offscreenDistanceFactor;
			return position;
		}
		if (transitionType == BBTransitionType.fromBottom) {
			position.y = Screen.height * -offscreenDistanceFactor;
			return position;
		}
		if (transitionType == BBTransitionType.fromLeft) {
			position.x = Screen.width * -offscreenDistanceFactor;
			return position;
		}
		if (transitionType == BBTransitionType.fromRight) {
			position.x = Screen.width * offscreenDistanceFactor;
			return position;
		}
		return position;
	}
	
	public void movePanelOut() {
		movePanelOut(null);
	}

	/// <summary>
	/// completion runs only after the animation has finished and the panel is parked.
	/// </summary>
	public void movePanelOut(Action completion) {
		panelIsShowing = false;
		
		if (handleBlackout) {
			BBBlackoutPanel.clear();
		}
	
		gameObject.SendMessage("panelWillMoveOut", SendMessageOptions.DontRequireReceiver);
		Transform blockTransform = transform;
		Vector3 startingPosition = blockTransform.localPosition;
		Vector3 endPosition = moveInStart();
		bool fadeIn = false;
		
		Vector3 startScale = blockTransform.localScale;
		Vector3 endScale = startScale;
		
		if (transitionType == BBTransitionType.pop) {
			// Pop shrinks the panel to 0.001 of its scale rather than to zero.
			endScale *= 0.001f;
		}
		if (transitionType == BBTransitionType.fadeIn) {
			fadeIn = true;
		}
		
		blockTransform.localScale = startScale;
		
        AnimationCurve easeFactor = BBAnimationHelper.instance.easeInEaseOut;
		if (transitionType == BBTransitionType.pop) {
			// Popping out uses a linear curve, while popping in uses overshoot.
			easeFactor = BBAnimationHelper.instance.linear;
		}
        BBAnimationHelper.lerpMe(null, easeOut, delegate (float lerpValue) {		
	        	
	        if (fadeIn) {
        		float blockAlpha = Mathf.Lerp(1.0f, 0.0f, lerpValue);
	        	
				SendMessage("setAlpha", blockAlpha, SendMessageOptions.DontRequireReceiver);
        	}
		
			blockTransform.localPosition = BBAnimationHelper.lerpNoClamp(startingPosition, endPosition, lerpValue);
        		
        	blockTransform.localScale = BBAnimationHelper.lerpNoClamp(startScale, endScale, lerpValue);
	        	
	        
        }, delegate() {
        	// When finished, the panel jumps to parkingSpot rather than staying at the offscreen
        	// end point. It keeps endScale, so after a pop out it stays tiny until the next
        	// move-in.
        	blockTransform.localPosition = parkingSpot;
        	blockTransform.localScale = endScale;
        	if (fadeIn) {     
				SendMessage("setAlpha", 0.0f, SendMessageOptions.DontRequireReceiver);	        	
	        }

			gameObject.SendMessage("panelDidMoveOut", SendMessageOptions.DontRequireReceiver);
	        if (handleCameraEnable) {
	        	// Cameras are turned off only after the panel has left, so the panel stays visible
	        	// while it animates.
	        	BBPopupPanel.enablePopupCameras(false);
	        }
			
			if (completion!=null) {
				completion();
			}
	        
        }, easeFactor);
        
	}
	
	
	/// <summary>
	/// With moveOutOnClick set, a click anywhere on this object dismisses the panel.
	/// </summary>
	void OnClick() {
		StopAllCoroutines();
		if (moveOutOnClick) {
			movePanelOut();
		}
	}
	

	public void movePanelIn() {
		panelIsShowing = true;
		
			

		if (handleBlackout) {
			// The backdrop darkens to blackness over a fixed 0.35 seconds, whatever easeIn is.
			BBBlackoutPanel.instance.goToBlack(blackness, 0.35f);
		}
		
		if (handleCameraEnable) {
			// Cameras are enabled before the animation so the panel can be seen while it moves in.
			BBPopupPanel.enablePopupCameras(true);
		}
		
		gameObject.SendMessage("panelWillMoveIn", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		Vector3 startingPosition = moveInStart();
		Vector3 endPosition = Vector3.zero;
		endPosition.z = parkingSpot.z;
		
		bool fadeIn = false;
		
		Vector3 parkingScale = transform.localScale;
		Vector3 showScale = Vector3.one;
		
		// Pop grows the panel from 0.001 of its current scale to exactly one, whatever its scale
		// was. Other types keep the current scale.
		if (transitionType == BBTransitionType.pop) {
			parkingScale *= 0.001f;
		} else {
			showScale = parkingScale;
		}

		if (transitionType == BBTransitionType.fadeIn) {
			fadeIn = true;
		}
		
		transform.localScale = parkingScale;
		
        AnimationCurve easeFactor = BBAnimationHelper.instance.easeInEaseOut;
		if (transitionType == BBTransitionType.pop) {
			easeFactor = BBAnimationHelper.instance.overshoot;
		}
		
        BBAnimationHelper.lerpMe(null, easeIn, delegate (float lerpValue) {
        	
        	if (fadeIn) {
        		float alpha = Mathf.Lerp(0.0f, 1.0f, lerpValue);
        		SendMessage("setAlpha", alpha, SendMessageOptions.DontRequireReceiver);
        	}
        	
			transform.localPosition = BBAnimationHelper.lerpNoClamp(startingPosition, endPosition, lerpValue);
        	
        	transform.localScale = BBAnimationHelper.lerpNoClamp(parkingScale, showScale, lerpValue);
        	
        }, delegate() {
        	transform.localPosition = endPosition;
        	transform.localScale = showScale;
        	
        	if (fadeIn) {
        		transform.SendMessage("setAlpha", 1.0f, SendMessageOptions.DontRequireReceiver);
        	}
        	
			gameObject.SendMessage("panelDidMoveIn", SendMessageOptions.DontRequireReceiver);
        	
        }, easeFactor);		
	}
	
}
