/*
 * On move-in, spawns every available card, alternating between cardHolder (top row) and
 * cardHolder2 (bottom row). Each card gets cardScroller and is registered with BBMasterLayout,
 * with up/down/left/right links for gamepad selection. On move-out it deregisters the cards and
 * then destroys them. buttonWasSelectedByGamepad scrolls a selected card that nears a screen edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradingCardPanel : MonoBehaviour {

	public ObjectSpacer cardHolder;
	
	public ObjectSpacer cardHolder2;
	
	public CardScroll cardScroller;
	public float cardScale = 0.75f;
	
	/// <summary>
	/// Navigation components in spawn order, so even indices are top-row cards and odd indices
	/// bottom-row ones.
	/// </summary>
	private List<GamepadSelectionDirection> registeredButtons = new List<GamepadSelectionDirection>();
	
	public void setPanelParent(Transform theTransform){
		//I don't need this anymore.
	}
	
	public void panelWillMoveIn(){
		
		Vector3 currentHolderPosition = cardHolder.transform.localPosition;
		
		BBClearSpace clearSpace = FindObjectOfType(typeof(BBClearSpace)) as BBClearSpace;
		if (clearSpace != null){
			Debug.Log("clearSpace position " + clearSpace.transform.position);
		}
		
		//list through all my cards I have, attach scroll, spawn card into card holder
		
		
		cardHolder.transform.localPosition = currentHolderPosition;
		
		bool isCardRight = false;
		for (int i = 0; i < BBTradingCardController.instance.allAvailableCardNames.Count; i ++){
			string cardName = BBTradingCardController.instance.allAvailableCardNames[i];
			isCardRight = !isCardRight;
			if (isCardRight){
				GameObject spawnedCard = BBTradingCardController.instance.spawnCard(cardName, cardHolder.gameObject, cardScale);
				spawnedCard.SendMessage("assignScrollParent", cardScroller, SendMessageOptions.DontRequireReceiver);
				
				
				BBMasterLayout.registerButton(spawnedCard);
				
				
				registeredButtons.Add((spawnedCard.GetComponent<GamepadSelectionDirection>()));
			} else {
				GameObject spawnedCard = BBTradingCardController.instance.spawnCard(cardName, cardHolder2.gameObject, cardScale);
				spawnedCard.SendMessage("assignScrollParent", cardScroller, SendMessageOptions.DontRequireReceiver);
				
				BBMasterLayout.registerButton(spawnedCard);
				registeredButtons.Add((spawnedCard.GetComponent<GamepadSelectionDirection>()));
				
				
			}
		}
		cardHolder.spaceObjects();
		cardHolder2.spaceObjects();
		
		float effectiveWidth = ResolutionAdjustment.effectiveScreenWidth(cardHolder.transform);
		
		// Shifts the content left by half the effective screen width minus 10; a width of 1000
		// moves it 490.
		cardScroller.attractScroll(effectiveWidth / 2 - 10);
		
		
		// A top card links down to the next card and a bottom card links up to the previous one;
		// left and right links go two indices away, which stays in the same row. With five cards,
		// card 4 has no down link and card 3 no right link.
		int listSize = registeredButtons.Count;
		for (int i = 0; i < listSize; i++){
			
			//align cards up/down
			GamepadSelectionDirection currentDir = registeredButtons[i];
			if (i % 2 == 0){
				//am a top card
				if (i < listSize - 1){
					currentDir.downSelection = registeredButtons[i + 1].gameObject;	
				}
				
			} else {
				//am a bottom card
				if (i > 0){
					currentDir.upSelection = registeredButtons[i - 1].gameObject;
					
				}
			}
			//align cards left/right
			if (i < listSize - 2){
				currentDir.rightSelection = registeredButtons[i + 2].gameObject;
				
			}
			if (i > 1){
				currentDir.leftSelection = registeredButtons[i - 2].gameObject;
				
			}
			
		}
		
		
		
	}
	
	public void panelWillMoveOut(){
		
		for (int i = 0;  i < registeredButtons.Count; i++){
			BBMasterLayout.deregisterButton(registeredButtons[i].gameObject);
		}
		
		// Cleared so the next move-in does not append to stale entries.
		registeredButtons.Clear();
	}
	
	public void panelDidMoveOut(){
		//kill off spawned stuffs
		foreach (Transform child in cardHolder.transform){
			Destroy(child.gameObject);
		}
		
		foreach (Transform child in cardHolder2.transform){
			Destroy(child.gameObject);
		}
	}
	
	public void panelDidMoveIn(){
		

	}
	
	
	public void buttonWasSelectedByGamepad(GameObject theObject){
		
		
		
		
		float scrollTargetX = cardHolder.transform.localPosition.x;
		// Card x as seen from cardHolder's parent; cards in cardHolder2 also use cardHolder's
		// offset.
		float theObjectX = theObject.transform.localPosition.x + scrollTargetX;
		
		float halfScreenWidth = ResolutionAdjustment.effectiveScreenWidth(cardHolder.transform) / 2f;
		
		
		
		
		
			// Beyond 80% of half the screen width on either side, the content shifts by the card's
			// x: with a half width of 500, a card at 450 causes a 450-unit shift left.
			if (theObjectX < (-halfScreenWidth * 0.8f )){
				cardScroller.autoScroll(theObjectX);
			}
			
			if (theObjectX > (halfScreenWidth * 0.8f)){
				cardScroller.autoScroll(theObjectX);
			}
			
			
		
		
	
	}
}
