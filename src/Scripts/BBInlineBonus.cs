/*
 * Displays a bonus or penalty amount as number sprites on a backdrop that is stretched across the
 * row. performActionOnPrefabWithChunk takes the amount from the inventory or from the chunk, then
 * sets the sprites, colour and effect. prefabShouldShow scales the backdrop to the screen width
 * and sizes the digits to its visible height. Amounts above 9 switch to the double-digit holder's
 * tens and ones sprites.
 */
using UnityEngine;
using AssemblyCSharp;


public class BBInlineBonus : BBBelreLinPrefab {
	public UIWidget backdrop;
	public GameObject backdropHolder;
	public GameObject widgetHolder;
	public UISprite bonusValue;
	public GameObject doubleDigitHolder;
	public UISprite doubleDigitOnes;
	public UISprite doubleDigitTens;
	public UISprite doubleDigitSign;
	
	public UISprite bonusSign;
	
	public Transform particleParent;
	
	public string spritePrefix = "value_plus_";
	
	public float heightFactor = 0.8f;
	public float backdropScaleFactor = 1.25f;
	public float bonusScaleFactor = 1.2f;
	public bool colorSprite = true;
	
	/// <summary>
	/// The visible height is the heightFactor share of the backdrop height, so 200 at 0.8 gives
	/// 160.
	/// </summary>
	public override float blockHeight() {
		return this.backdrop.transform.localScale.y * this.heightFactor;
	}	
		
	public override BBMMPrefabLayer mmLayer() {
		return BBMMPrefabLayer.scrollBack;
	}
	
	
	public override void prefabShouldShow() {
		//scale to fit the width of the row
		float prefabWidth = this.backdrop.transform.localScale.x;
		float effWidth = this.effectiveScreenWidth();
		
		// Example: a backdrop 400 wide and an effective width of 800 give a factor of 2, and
		// multiplying by 1.25 yields 2.5 times the original scale.
		float factor = effWidth / prefabWidth;
		
		this.backdrop.transform.localScale = this.backdrop.transform.localScale * factor * this.backdropScaleFactor;
		
		//move down so we're at the bottom of the object
		float effectiveHeight = this.backdrop.transform.localScale.y * this.heightFactor;
		
		Vector3 offset = Vector3.zero;
		// With a visible height of 160, both holders move to y -80.
		offset.y -= effectiveHeight / 2f;
		
		this.backdropHolder.transform.localPosition = offset;
		this.widgetHolder.transform.localPosition = offset;
		
		float prefabHeight = this.bonusValue.transform.localScale.y;
		// Digit sprites scale to the visible height times bonusScaleFactor; for instance, a sprite
		// 40 tall against a visible height of 160 gives 4 × 1.2 = 4.8.
		factor = effectiveHeight / prefabHeight;
		this.bonusValue.transform.localScale = this.bonusValue.transform.localScale * factor * this.bonusScaleFactor;
		this.bonusSign.transform.localScale = this.bonusSign.transform.localScale * factor * this.bonusScaleFactor;
		
		if(this.doubleDigitHolder != null){
			// These sprites are rescaled only while their holder is active, and setSpriteValue
			// deactivates it for values of 9 or less.
			if(this.doubleDigitHolder.activeSelf){
			prefabHeight = this.doubleDigitOnes.transform.localScale.y;
			factor = effectiveHeight / prefabHeight;
			this.doubleDigitOnes.transform.localScale = this.doubleDigitOnes.transform.localScale * factor * this.bonusScaleFactor;
			this.doubleDigitTens.transform.localScale = this.doubleDigitTens.transform.localScale * factor * this.bonusScaleFactor;
			}		
		}
		
		if(this.particleParent != null) {
			this.particleParent.localScale = this.backdrop.transform.localScale;
			this.particleParent.localPosition = this.backdropHolder.transform.localPosition;
		}
	}
	
	/// <summary>
	/// For 12, ones becomes "value_plus_2" and tens "value_plus_1", and the single sprite and the
	/// sign are hidden. The single sprite's name is still set first, even for two-digit values.
	/// </summary>
	public void setSpriteValue(int theNumber) {
		this.bonusValue.spriteName = this.spritePrefix + theNumber;
		this.bonusValue.MakePixelPerfect();
		if(theNumber > 9){
			this.bonusSign.gameObject.SetActive(false);
			this.bonusValue.gameObject.SetActive(false);
			int onesDigit = theNumber % 10;
			int tensDigit = theNumber / 10;
			if(this.doubleDigitHolder != null){
			this.doubleDigitOnes.spriteName = this.spritePrefix+onesDigit;
			this.doubleDigitTens.spriteName = this.spritePrefix+tensDigit;
			this.doubleDigitOnes.MakePixelPerfect();
			this.doubleDigitTens.MakePixelPerfect();
			}
		} else if(this.doubleDigitHolder != null){
		this.doubleDigitHolder.SetActive(false);
		}
	}

	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk)
	{
		if(action == "showBonus" || action == "showPenalty" || action== "prefab") {
			if(action == "showBonus" || action == "showPenalty") {
				
				int bonusAmount = 0;
				// A gameID takes precedence, in which case the amount is the character's current
				// inventory quantity of that item.
				if(chunk.ContainsKey("gameID")){
					bonusAmount = BBGameController.instance.character.inventoryItemQuantity(chunk["gameID"] as string);
				} else {
					bonusAmount = BBSystemHelper.intFromHashObject(chunk["value"]);
				}
				// Only the magnitude is shown, so a penalty of -3 displays 3.
				bonusAmount = Mathf.Abs(bonusAmount);
				this.setSpriteValue(bonusAmount);
				

				
			}
			
			if(chunk.ContainsKey("effect")) {
				this.SendMessage("setEffectName", chunk["effect"] as string);
			}
				
			if( chunk.ContainsKey("hideSign") ) {
				this.bonusSign.gameObject.SetActive(false);
			}
			
			if( chunk.ContainsKey("hideSprite") ) {
				this.bonusValue.gameObject.SetActive(false);
			}
			
			if( chunk.ContainsKey("spriteName") ) {
				this.bonusValue.spriteName = chunk["spriteName"] as string;
			}
			
			if( chunk.ContainsKey("color") ) {
				Color color = BBConfigManager.colorWithString(chunk["color"] as string);
				if(this.colorSprite) {
					this.bonusSign.color = color;
					this.bonusValue.color = color;
					if(this.doubleDigitHolder != null){
					this.doubleDigitOnes.color = color;
					this.doubleDigitTens.color = color;
					this.doubleDigitSign.color = color;
					}
				}
				this.backdrop.color = color;
			}
			
			// Each of the three actions returns true even when none of the optional keys are
			// present. Any other action returns false without reaching the base class.
			return(true);
		}
		
		return(false);
	}

}
