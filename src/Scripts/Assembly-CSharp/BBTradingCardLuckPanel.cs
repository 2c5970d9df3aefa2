/*
 * Lets the player set aside luck points before unwrapping a trading card, and shows the guaranteed
 * rarity and the chance of the next rarity that result. The spend buttons only raise luckSpend,
 * and updateDisplay recomputes the rarity and the luck left. unwrapDidPress deducts the spent luck
 * and awards a card with the computed rarity and chance.
 */
using UnityEngine;

public class BBTradingCardLuckPanel : MonoBehaviour
{
	public BBTextMesh rarityLabel = null;
	public BBTextMesh spendLabel = null;
	public BBTextMesh unwrapLabel = null;
	public BBTextMesh oneLabel = null;
	public BBTextMesh tenLabel = null;

	public BBGradientQuad oneQuad = null;
	public BBGradientQuad tenQuad = null;
	public GameObject button1 = null;
	public GameObject button2 = null;
	public GameObject button3 = null;
	
	public int luckSpend = 0;
	public int totalLuck = 0;
	
	public string guaranteedRarityLevel = "common";
	public string nextRarityLevel = "uncommon";
	public int nextChance = 5;
	
	public float luckToPercent_Common = 4.0f;
	public float luckToPercent_uncommon = 2.0f;
	public float luckToPercent_rare = 0.5f;
	public float luckToPercent_veryrare = 1.0f;

	public int maxLuckSpend = 200;
	
	public void panelWillMoveIn()
	{
		this.updateDisplay();
		BBMasterLayout.registerButton( this.button1 );
		BBMasterLayout.registerButton( this.button2 );
		BBMasterLayout.registerButton( this.button3 );
	}
	
	public void panelWillMoveOut()
	{
		BBMasterLayout.deregisterButton( this.button1 );
		BBMasterLayout.deregisterButton( this.button2 );
		BBMasterLayout.deregisterButton( this.button3 );
	}

	/// <summary>
	/// totalLuck is the luck left after the pending spend, as last computed by updateDisplay.
	/// </summary>
	public void spendOneDidPress()
	{
		if( this.totalLuck >= 1 )
		{
			this.luckSpend += 1;
		}
		this.updateDisplay();
	}

	public void spendTenDidPress()
	{
		if( this.totalLuck >= 10 )
		{
			this.luckSpend += 10;
		}
		this.updateDisplay();
	}

	/// <summary>
	/// Luck is removed only here, by incrementing the luck item by minus the pending spend; the
	/// spend is then cleared for the next card.
	/// </summary>
	public void unwrapDidPress()
	{
		this.SendMessage("movePanelOut");
		BBInlineTradingCard card = GameObject.FindObjectOfType(typeof(BBInlineTradingCard)) as BBInlineTradingCard;
		card.hidePacket();
		//now consume the luck, and award the card
		BBAchievementController.instance.incrementItem( "luck" , -this.luckSpend );
		BBTradingCardController.instance.gainRandomCard( this.guaranteedRarityLevel , this.nextChance );
		this.luckSpend = 0;
	}

	/// <summary>
	/// luckSpend is capped at maxLuckSpend and then spent through tiers. The common chance starts
	/// at 5 and gains luckToPercent_Common per point until it reaches 100 minus that step. Each
	/// later tier costs one point to enter and restarts its chance at its own step. The tier where
	/// the luck runs out sets the guaranteed level, the next level and the chance. With the
	/// defaults, 10 points give common with a 45% chance of uncommon, 23 points give 97%, and 24
	/// points reach uncommon with a 2% chance of rare.
	/// </summary>
	public void calculateRarity()
	{
		if( this.luckSpend > this.maxLuckSpend )
		{
			this.luckSpend = this.maxLuckSpend;
		}

		float probability = 5.0f;
		int tempLuck = this.luckSpend;
		for( ; probability < (100.0f - this.luckToPercent_Common) && tempLuck > 0 ; tempLuck-- , probability += this.luckToPercent_Common ){}

		if( tempLuck == 0 )
		{
			this.guaranteedRarityLevel = "common";
			this.nextRarityLevel = "uncommon";
			this.nextChance = (int)probability;
			return;
		}


		Debug.Log( "uncommon!" + tempLuck );
		probability = this.luckToPercent_uncommon;
		tempLuck--;
		for( ; probability < (100.0f - this.luckToPercent_uncommon) && tempLuck > 0 ; tempLuck-- , probability += this.luckToPercent_uncommon ){}

		if( tempLuck == 0 )
		{
			this.guaranteedRarityLevel = "uncommon";
			this.nextRarityLevel = "rare";
			this.nextChance = (int)probability;
			return;
		}
		
		probability = this.luckToPercent_rare;
		tempLuck--;
		for( ; probability < (100.0f - this.luckToPercent_rare) && tempLuck > 0 ; tempLuck-- , probability += this.luckToPercent_rare ){}
		if( tempLuck == 0 )
		{
			this.guaranteedRarityLevel = "rare";
			this.nextRarityLevel = "very rare";
			this.nextChance = (int)probability;
			return;
		}
		
		probability = this.luckToPercent_veryrare;
		tempLuck--;
		for( ; probability < (100.0f - this.luckToPercent_veryrare) && tempLuck > 0 ; tempLuck-- , probability += this.luckToPercent_veryrare ){}
		
		if( tempLuck == 0 )
		{
			this.guaranteedRarityLevel = "very rare";
			this.nextRarityLevel = "epic rare";
			this.nextChance = (int)probability;
			return;
		}

	}
	
	/// <summary>
	/// calculateRarity runs first so that the cap on luckSpend applies before the remaining luck is
	/// computed. Each spend button turns gray when the remaining luck cannot cover it.
	/// </summary>
	public void updateDisplay()
	{
		this.calculateRarity();
		this.totalLuck = BBAchievementController.instance.itemQuantity( "luck" ) - this.luckSpend;
		this.spendLabel.setContent( "Your Luck: " + totalLuck );
		this.rarityLabel.setContent( "Chance of " + this.nextRarityLevel + " " + this.nextChance + "%" );
		if( this.totalLuck < 10 )
		{
			this.tenQuad.setSolidColor( Color.gray );
		}
		else
		{
			this.tenQuad.setSolidColor( Color.green );
		}
		if( this.totalLuck < 1 )
		{
			this.oneQuad.setSolidColor( Color.gray );
		}
		else
		{
			this.oneQuad.setSolidColor( Color.green );
		}
		this.unwrapLabel.setContent( BBConfigManager.instance.stringForKey( "unwrap card now" ) );
		this.oneLabel.setContent( BBConfigManager.instance.stringForKey( "spend one luck" ) );
		this.tenLabel.setContent( BBConfigManager.instance.stringForKey( "spend ten luck" ) );
	}
}
