/*
 * Forwards drags on its object to parentScroll, along with the release that follows a drag; a
 * release with no drag sends floorWasClicked to this object instead.
 */
using UnityEngine;

public class CardScrollDragProxy : MonoBehaviour {
	
	public CardScroll parentScroll;
	
	bool didDrag = false;
	
	public void attachScroll(CardScroll theScroll){
		parentScroll = theScroll;	
	}
	
	public void OnPress(bool isPressed){
		if(isPressed == false){
			if (didDrag == false){
				SendMessage("floorWasClicked",SendMessageOptions.DontRequireReceiver);
			} else {
				parentScroll.proxyPress(false);
			}
			didDrag = false;
		}
	}
	
	
	
	public void OnDrag(Vector2 delta){
		didDrag = true;
		parentScroll.proxyDrag(delta);
	}
}
