/*
 * Sets a single head sprite from the current character's inventory, naming it "HeroGen" plus
 * power, gender and look keys and ".psd", e.g. "HeroGenSSFemale2.psd", then shrinks it. Its key
 * methods have no null checks, so they rely on the handler returning early when there is no
 * character.
 */
using UnityEngine;

public class BBAvatarHeadSprite : MonoBehaviour
{
	public UISprite mySprite;
	public float scaleFactor = .5f;
	
	// Use this for initialization
	public void Start ()
	{
		BBCharacterStateDidChange();
	}
	
	public void BBCharacterStateDidChange()
	{
		BBCharacter character = BBGameController.instance.character;
		if(character == null)
		{
			return;
		}
		
		string key = "HeroGen" + powerKey(character) + genderKey(character) + lookKey(character) + ".psd";
		mySprite.spriteName = key;
		mySprite.MakePixelPerfect();
		// The scale is multiplied after MakePixelPerfect, so with scaleFactor 0.5 the sprite ends
		// at half its pixel-perfect size.
		mySprite.transform.localScale = mySprite.transform.localScale * scaleFactor;
	}
	
	public string genderKey(BBCharacter character)
	{
		if(character.inventoryItemQuantity("AvatarMale") > 0)
		{
			return "Male";
		}
		return "Female";
	}
	
	public string powerKey(BBCharacter character)
	{
		if(character.inventoryItemQuantity("AvatarEnergyBlast") > 0)
		{
			return "EB";
		}
		if(character.inventoryItemQuantity("AvatarETS") > 0)
		{
			return "ETS";
		}
		if(character.inventoryItemQuantity("AvatarPsionic") > 0)
		{
			return "PSI";
		}
		return "SS";
	}
	
	public string lookKey(BBCharacter character)
	{
		if(character.inventoryItemQuantity("AvatarLook1") > 0)
		{
			return "1";
		}
		if(character.inventoryItemQuantity("AvatarLook2") > 0)
		{
			return "2";
		}
		if(character.inventoryItemQuantity("AvatarLook3") > 0)
		{
			return "3";
		}
		if(character.inventoryItemQuantity("AvatarLook4") > 0)
		{
			return "4";
		}		
		return "5";
	}	
}
