/*
 * Forwards drag, scroll and release events to the nearest BBScrollControl above this object, so
 * content inside a scroll area can drive scrolling. The scroll parent is looked up on first use
 * and cached. The search starts at the parent, not at this object.
 */
using UnityEngine;

public class BBScrollableObject : MonoBehaviour {
	public BBScrollControl scrollParent;
	
	/// <summary>
	/// Checks the given transform first, then recurses upward; it returns null once it passes the
	/// root.
	/// </summary>
	public BBScrollControl findScrollParent(Transform theTransform) {
		BBScrollControl scroll = theTransform.gameObject.GetComponent<BBScrollControl>();
		if (scroll != null) {
			return scroll;
		}
		
		if (theTransform.parent == null) {
			return null;
		}
		
		return findScrollParent(theTransform.parent);
	}
	

	void OnDrag(Vector2 delta) {
		if (this.scrollParent == null) {
			scrollParent = findScrollParent(transform.parent);
		}
		
		if (this.scrollParent == null) {
			return;
		}
		
		this.scrollParent.OnDrag(delta);
		
	}
	
	void OnScroll(float delta) {
		if (this.scrollParent == null) {
			scrollParent = findScrollParent(transform.parent);
		}
		
		if (this.scrollParent == null) {
			return;
		}
		
		this.scrollParent.OnScroll(delta);
		
	}

	void OnPress(bool isPressed) {
		// Only the release is forwarded, which lets BBScrollControl finish a drag or register a
		// tap.
		if (!isPressed) {
			if (this.scrollParent == null) {
				scrollParent = findScrollParent(transform.parent);
			}
			
			if (this.scrollParent == null) {
				return;
			}
			
			this.scrollParent.OnPress(isPressed);
			
		}
	}	
}
