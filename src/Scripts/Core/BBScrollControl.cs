using UnityEngine;

/// <summary>
/// Scrolls dragTarget vertically while dragging, then snaps the content back into view when the
/// drag ends.
/// </summary>
public class BBScrollControl : MonoBehaviour {
	private bool didDrag = false;
	public Transform dragTarget;
	private Vector3 dragPosition = Vector3.zero;
	
	public Vector3 destinationPosition;
	
	
	public SnapToEdge topEdgeControl;
	public BBContentBlockLayout bottomEdgeControl;
	
	private float totalContentHeight;
	private float effectiveScreenHeight;
	private float totalDragMovement;
	
	public float tapRepeatDelay = 0.3f;
	public float lastPressTime;
	public bool menuIsShowing = false;
	
	public bool canDrag = true;
	
	public float scrollMultiplier = 2.0f;
	
	
	public void BBAdjustToNewResolution() {
	}
	
	public void OnScroll(float scrollAmount) {
		// Wheel input counts as a drag that ends at once, so snapping runs after each step.
		OnDrag(new Vector2(0, scrollAmount * scrollMultiplier));
		if (didDrag) { this.OnPress(false); }
	}
	
	/// <summary>
	/// A release after a drag finishes the drag. A release without a drag counts as a tap, and a
	/// tap is posted at most once per tapRepeatDelay seconds.
	/// </summary>
	public void OnPress(bool isPressed) {
		if (!isPressed && didDrag) {
			didDrag = false;
			this.finishDrag();
		} else if (!isPressed && !didDrag) {
			// check for repeated taps really fast.
			 float timeSinceLastTap = Time.timeSinceLevelLoad - this.lastPressTime;
				
			if (timeSinceLastTap > this.tapRepeatDelay) {
                // post notification of the press
				BBNotificationServer.instance.postNotification("BBScrollControllerDidRegisterTap");
				this.lastPressTime = Time.timeSinceLevelLoad;
			}
		}
	}
	
	public void ArrowPress() {
		this.OnPress(false);
	}
	
	
	public void startDrag() {
		didDrag = true;
		dragPosition = dragTarget.localPosition;
		destinationPosition = dragPosition;
		
		// Heights are read once when a drag starts, so changes during the drag are not seen.
		this.totalContentHeight = this.bottomEdgeControl.totalContentHeight();
		this.effectiveScreenHeight = ResolutionAdjustment.effectiveScreenHeight(transform);

		this.totalDragMovement = 0.0f;
		
		BBNotificationServer.instance.postNotification("BBDragDidStart");
	}
	
	public void finishDrag() {
		BBNotificationServer.instance.postNotification("BBDragDidFinish");
		
		float topClear = this.emptySpaceAbove();
		float bottomClear = this.emptySpaceBelow();
		
		// not done with the drag if both sides are negative
		if ((topClear < 0) && (bottomClear < 0)) {
			return;
		}
		
		// content is less than effective screen height... center it.
		if (this.totalContentHeight < this.effectiveScreenHeight * 0.75f) {
			this.centerContent();
			return;
		}

		
		// we were dragging UP and have enough to pop the top down a little.
		if ((this.totalDragMovement < -100) && (topClear > 100) && (topClear > this.effectiveScreenHeight/5)) {
			this.snapTopOfContent();
			return;
		}
		
		// content is bigger than the screen, and we have enough to fix a small margin it top.
		if ((this.totalContentHeight > this.effectiveScreenHeight) && (this.totalDragMovement < 0) && (topClear > this.effectiveScreenHeight/5)) {
			this.snapTopOfContent();
			return;
		}

		// content is bigger than the screen, and we have enough to fix a small gap on the bottom
		if ((this.totalContentHeight > this.effectiveScreenHeight) && (this.totalDragMovement > 0) && (bottomClear > this.effectiveScreenHeight/3)) {
			this.snapBottomOfContent();
			return;
		}
		
		// ok, there's a lot of space between the top of the content and the bottom of the dragging
		if ((this.dragTarget.localPosition.y - this.totalContentHeight > this.effectiveScreenHeight/2) && (bottomClear > this.effectiveScreenHeight/3)) {
			this.snapBottomOfContent();
			return;
		}

		
		
	}
	
	/// <summary>
	/// Leaves exactly 100 units clear above the content. For example, topClear 300 raises y by 200.
	/// </summary>
	public void snapTopOfContent() {
		float topClear = this.emptySpaceAbove();
		Vector3 start = this.dragTarget.localPosition;
		Vector3 end = start;
		end.y += (topClear - 100);
	
		BBAnimationHelper.lerpMe(this, 0.15f, delegate (float lerpValue) {
			dragTarget.localPosition = Vector3.Lerp(start, end, lerpValue);
			
		}, delegate () {
			dragTarget.localPosition = end;
		});
	}
	
	/// <summary>
	/// Leaves exactly 200 units clear below the content. For example, bottomClear 500 lowers y by
	/// 300.
	/// </summary>
	public void snapBottomOfContent() {
		float bottomClear = this.emptySpaceBelow();
		Vector3 start = this.dragTarget.localPosition;
		Vector3 end = start;
		end.y -= (bottomClear - 200);
		
		BBAnimationHelper.lerpMe(this, 0.15f, delegate (float lerpValue) {
			dragTarget.localPosition = Vector3.Lerp(start, end, lerpValue);
			
		}, delegate () {
			dragTarget.localPosition = end;
		});

	}
	
	public void centerContent() {
		Vector3 start = this.dragTarget.localPosition;
		Vector3 end = Vector3.zero;
		// The content hangs down from y, so half its height centres it.
		end.y = this.totalContentHeight/2;
		
		BBAnimationHelper.lerpMe(this, 0.15f, delegate (float lerpValue) {
			dragTarget.localPosition = Vector3.Lerp(start, end, lerpValue);
			
		}, delegate () {
			dragTarget.localPosition = end;
		});			
	}
	
	
	/// <summary>
	/// Gap between the top of the screen and the top of the content at y. It is negative when the
	/// content extends past the top. For example, a height of 800 with y 300 gives 100.
	/// </summary>
	public float emptySpaceAbove() {
		return (this.effectiveScreenHeight/2) - this.dragTarget.localPosition.y;
	}
	
	/// <summary>
	/// Works out to screenHeight/2 + y - contentHeight. For example, 800, 300 and 1000 give -300,
	/// meaning the content still runs below the screen.
	/// </summary>
	public float emptySpaceBelow() {
		return ((-this.effectiveScreenHeight/2) - (this.dragTarget.localPosition.y - this.totalContentHeight))*-1.0f;
    } 
	
	
	
	public void OnDrag(Vector2 delta) {
		Vector3 resScale = ResolutionAdjustment.resolutionScale(transform);
		
		// canDrag comes back on whenever "disallow scroll" is off, so setting canDrag to false
		// alone does not block dragging.
		if (!(canDrag)) {
			if (!(BBConfigManager.instance.boolForKey("disallow scroll"))) {
				canDrag = true;
			} else {
				return;
			}
		} 
		
		if (BBConfigManager.instance.boolForKey("disallow scroll")) {
			canDrag = false;
			return;
		}
		
		
		if (!didDrag) {
			this.startDrag();
		}
		
		
		// reduce the delta if the content is small
		if (this.totalContentHeight < this.effectiveScreenHeight * 0.7F) {
			delta.y /= 2.0F;
		}
		
		totalDragMovement += delta.y;
		// Dragging up by more than 100 while more than 100 is clear above halves the step, which
		// resists pulling past the top.
		if ((totalDragMovement < -100) && this.emptySpaceAbove() > 100) {
			delta.y /= 2.0F;
		}

		
		// Dividing by the resolution scale keeps the content moving with the finger in local
		// units.
		destinationPosition.y += delta.y/resScale.y;
		dragPosition = destinationPosition;
		
		dragTarget.localPosition = dragPosition;
		dragTarget.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		
		BBNotificationServer.instance.postNotification("BBDragIsDragging");
	}
	

}
