/*
 * Replaces the system pointer with one of three sprite cursors that follows the mouse, on desktop
 * builds and in the macOS editor only. Start hides all three and shows the arrow, Update moves the
 * current sprite every frame, and the change methods swap which sprite is shown.
 */
using UnityEngine;

public class MouseFollower : MonoBehaviour {
	public GameObject rightFlipCursor;
	public GameObject leftFlipCursor;
	public GameObject arrowCursor;
	public GameObject currentCursor;
	
	// Use this for initialization
	public void Start() {
		Screen.showCursor = false;
		rightFlipCursor.SetActive(false);
		leftFlipCursor.SetActive(false);
		arrowCursor.SetActive(false);
		
		if (!BBConfigManager.isDesktop() && Application.platform != RuntimePlatform.OSXEditor) {
			gameObject.SetActive(false);
			return;
		}
		
		// currentCursor must already be assigned here, because changeCursor deactivates it before
		// swapping.
		changeToDefaultCursor();
		currentCursor.SetActive(true);
	}
	
	public void Update() {
		currentCursor.SetActive(true);
		currentCursor.transform.localPosition = mousePosition(); 
		Screen.showCursor = false; 
	}
	
	public void changeToRightCursor() {
		changeCursor (rightFlipCursor);
	}
	
	public void changeToLeftCursor() {
		changeCursor (leftFlipCursor);
	}

	public void changeToDefaultCursor() {
		changeCursor (arrowCursor);
	}
	
	public void changeCursor(GameObject newCursor) {
		currentCursor.SetActive(false);
		currentCursor = newCursor;
		currentCursor.SetActive(true);
	}
	
	/// <summary>
	/// Moves the origin from the screen's bottom-left corner to its centre: on a 1024x768 screen, a
	/// mouse at (1024, 768) gives (512, 384).
	/// </summary>
	public Vector3 mousePosition(){
		Vector3 p = Input.mousePosition;
		p.x-=Screen.width/2f;
		p.y-=Screen.height/2f;
		return p;
	}
}
