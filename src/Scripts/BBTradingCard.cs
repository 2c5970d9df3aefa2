/*
 * Shows one trading card, face or back, depending on the quantity owned. With a positive qty,
 * setCardID shows the card's sprite from the controller's atlas, its configured title (uppercased
 * when forceUppercase is set) and its number. Otherwise it shows backOfCardSprite, hides the front
 * labels and puts the number on the back, tinted by an optional configured color. A click plays a
 * sound and loads the section named by cardID.
 */
using UnityEngine;

public class BBTradingCard : MonoBehaviour {
	public UISprite card;
	
	public BBTextMesh cardname;

	public BBTextMesh number;
	public BBTextMesh backNumber;

	public string cardID;
	public int quantity;

	public int		cardNumber = 1;

	public string	backOfCardSprite = "dottedLine";

	public int goldStart = 70;
	
	public Color backGoldColor;

	public Transform	myParent;
	public Transform	myTransform;

	public bool			forceUppercase = true;

	// ***********************************************

	public void setCardID(string newID, int qty) {
		cardID = newID;
		quantity = qty;

		// Reset so that a back without a configured tint, or a face, is never left colored from an
		// earlier call.
		card.color = Color.white;

		if(quantity > 0) {
			card.atlas = BBTradingCardController.instance.atlastForSprite(cardID);
			
			card.spriteName = cardID;

			if(forceUppercase == true) {
				cardname.setContent(BBConfigManager.instance.stringForKey("trading card title " + cardID).ToUpper());
			}
			else {
				cardname.setContent(BBConfigManager.instance.stringForKey("trading card title " + cardID));
			}

			// The number is the first two characters of the ID with a leading zero dropped. For
			// example, "07x" shows "7" and "12x" shows "12". The ID needs at least two characters.
			string numberString = cardID.Substring(0,2);
			
			if(numberString.StartsWith("0")) {
				number.setContent(numberString.Substring(1));
			}
			else {
				number.setContent(numberString);
			}
			
			backNumber.gameObject.SetActive(false);
		}
		else {
			card.spriteName = backOfCardSprite;
			
			number.gameObject.SetActive(false);
			cardname.gameObject.SetActive(false);
			
			if(BBConfigManager.instance.objectForKey("trading card back color " + cardID) != null) {
				Color backColor = BBConfigManager.instance.colorForKey("trading card back color " + cardID);
				
				backNumber.theMesh.color = backColor;
				
				card.color = backColor;

			}
			
			string numberString = cardID.Substring(0,2);
			
			if(numberString.StartsWith("0")) {
				backNumber.setContent(numberString.Substring(1));
			}
			else {
				backNumber.setContent(numberString);
			}

			
		}
	}
	
	public void deactivateCollider() {
		this.collider.enabled = false;
	}
	
	public void _nope_didScroll() {
		
		if(myParent == null) { 
			myTransform = this.transform; 
			
			myParent = this.transform.parent;
		};
		
		// The scale depends on the gap between the absolute local x of the card and of its parent.
		// Within 130 the card is full size. Up to 450 it shrinks linearly toward zero, so 290
		// gives 0.5. Beyond 450 it is half size.
		float relativeX = Mathf.Abs( Mathf.Abs(myTransform.localPosition.x) - Mathf.Abs(myParent.localPosition.x));
		
		float startsAtZeroScaleAt = 130f;
		float growsBy			= 450f;
		
		if(relativeX < startsAtZeroScaleAt) {
			myTransform.localScale = Vector3.one;
		}
		else if(relativeX < growsBy) {
			float relativeLerp = Mathf.InverseLerp(growsBy, startsAtZeroScaleAt, relativeX);
			myTransform.localScale = Vector3.one * relativeLerp;
		}
		else {
			myTransform.localScale = Vector3.one * 0.5f;
		}
		
	}

	public void tradingCardWasClicked() {
		
		BBSoundFX.instance.PlayTradingCardMenuTapSound();
		
		BBMasterLayout.instance.loadSectionWithName(cardID);
	}


    // ***********************************************
    // ***********************************************
    // ***********************************************
}
