/*
 * Drags dragTarget by pointer deltas divided by scaleRoot's x scale, so the content follows the
 * pointer at any UI scale. Movement is vertical only unless hasHorizontalScroll is set. finishDrag
 * eases y to minYPosition over 0.15 seconds. momentumDrift keeps content drifting with decaying
 * speed, then calls finishDrag and posts BBDragDidFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBSimpleScrollControl : MonoBehaviour {
	private bool didDrag = false;
	public Transform dragTarget;
	public Transform scaleRoot;
	private Vector3 dragPosition = Vector3.zero;

	private float lastSpeed = 0.0f;
	
	public float scrollWheelFactor;
	
	public float momentumTimeFactor = 1.0f;
	public float minYPosition = -100.0f;
	
	public Vector3 destinationPosition;
	
	public bool hasHorizontalScroll;
	
	public bool canDrag = true;
	
	public void OnDrag(Vector2 delta) {
		if (!canDrag) {
			return;
		}
		
		// For example, with scale 0.5 a delta of 10 pixels moves the target 20 local units.
		float scale = this.scaleRoot.localScale.x;
		
		dragPosition = dragTarget.localPosition;
		dragPosition.y += delta.y/scale;
		
		if (hasHorizontalScroll) {
			dragPosition.x += delta.x/scale;
		}
		
		dragTarget.localPosition = dragPosition;
	}
	
	void OnPress(bool isPressed) {
        if (!isPressed && didDrag) {
            didDrag = false;
            return;
        }
    }

    public void finishDrag() {
		Vector3 start = dragTarget.localPosition;
		Vector3 end = dragTarget.localPosition;
		
		end.y = this.minYPosition;
		
		BBAnimationHelper.lerpMe(this, 0.15f, delegate (float lerpValue) {
			dragTarget.localPosition = Vector3.Lerp(start, end, lerpValue);
			
		}, delegate () {
		});
	}
	
	private IEnumerator momentumDrift() {
        float fStartTime = Time.time;
        float fLerpLength = momentumTimeFactor;
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        Vector3 driftPosition = dragPosition;
        float driftSpeed = this.lastSpeed;
        // Drifting stops after momentumTimeFactor seconds, or as soon as a new drag sets didDrag.
        while (fCurrLerp <= 1.0f && !didDrag) {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;

            driftPosition.y += driftSpeed;

            // Lerping toward zero by a fraction that grows with time makes the slowdown speed up,
            // and the speed reaches zero once the fraction reaches 1.
            driftSpeed = Mathf.Lerp(driftSpeed, 0.0f, fCurrLerp);
            dragTarget.localPosition = driftPosition;
            yield return null;
        }
        
        this.finishDrag();
        BBNotificationServer.instance.postNotification("BBDragDidFinish");
    }

}
