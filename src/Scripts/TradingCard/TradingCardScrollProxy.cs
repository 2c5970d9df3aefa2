/*
 * Passes a card's drags and presses to its CardScroll, and sends clickMessage to its own object
 * only for a click with no drag. The scroll comes from assignScrollParent or, on the first drag,
 * from a search up the parents.
 */
using UnityEngine;

public class TradingCardScrollProxy : MonoBehaviour {
	
	//the trading card will put a scroll & press proxy over itself
	public CardScroll scrollParent;
	
	public bool didDrag = false;
	
	public string clickMessage = "tradingCardWasClicked";

	
	/// <summary>
	/// Checks the given transform first, then each ancestor; returns null at the root.
	/// </summary>
	public CardScroll findScrollParent(Transform theTransform){
		
		CardScroll foundScroll = theTransform.gameObject.GetComponent<CardScroll>();
		
		if (foundScroll != null){
			
			return foundScroll;
			
		}
		
		if (theTransform.parent == null){
			
			return null;	
			
		}
		return findScrollParent(theTransform.parent);
		
	}
	
	public void assignScrollParent(CardScroll scroll){
		scrollParent = scroll;
	}
	
	void OnDrag (Vector2 delta){
		
		if (scrollParent == null){
			scrollParent = findScrollParent(transform.parent);
		}
		if (scrollParent == null){
			return;	
		}
		scrollParent.proxyDrag(delta);
		didDrag = true;
		
		
	}
	
	void OnPress (bool isPressed){
		if (isPressed){
			didDrag = false;
		}
		if (scrollParent == null){
			return;	
		}
		scrollParent.proxyPress(isPressed);
	}
	
	public void OnClick(){
		if (didDrag == true){
			return;
		}
		didDrag = false;
			
		SendMessage(clickMessage, SendMessageOptions.DontRequireReceiver);
		
	}
}
