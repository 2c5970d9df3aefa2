/*
 * Displays the player's avatar as a head sprite and a body sprite taken from one of eight atlases
 * chosen by power and gender, tinted with three colors stored as 0–255 inventory values. setImage
 * either strips the file extension from a given name or, for "automatic", builds "HeroGen" + power
 * + gender + look from the character's inventory. atlasFromName then picks the atlas by substring,
 * and the name's last character picks the head sprite. Each call instantiates a fresh atlas copy
 * with its own material, destroying the previous copy. The static color helpers are also used by
 * other classes to read the saved colors.
 */
using UnityEngine;
using System;

public class BBAvatarImage : BBInlineImage 
{
	
	public UISprite head;
	public UISprite body;
	
	
	public UIAtlas femaleETSAtlas;
	public UIAtlas femalePSIAtlas;
	public UIAtlas femaleEBAtlas;
	public UIAtlas femaleSSAtlas;

	public UIAtlas maleETSAtlas;
	public UIAtlas malePSIAtlas;
	public UIAtlas maleEBAtlas;
	public UIAtlas maleSSAtlas;
	
	public GameObject sizerThing;
	
	/// <summary>
	/// Clone owned by this image: it is replaced on each setImage and destroyed together with its
	/// material in blockWillBeDestroyed.
	/// </summary>
	public UIAtlas atlasCopy;
	
	public float normalHeight =  850.0f;
	
	public override float blockHeight() {
		return normalHeight;
	}
	
	public void blockWillBeDestroyed() {
		Destroy (atlasCopy.spriteMaterial);
		Destroy (atlasCopy.gameObject);
	}
	
	
	/// <summary>
	/// Any positive AvatarMale quantity means Male; zero yields Female.
	/// </summary>
	public string genderKey(BBCharacter character) {
		if((character.inventoryItemQuantity("AvatarMale") > 0)) {
			return "Male";	
		}
		return "Female";
	}

	/// <summary>
	/// Flags are checked in a fixed order and the first positive one wins, so a character with both
	/// EnergyBlast and Psionic gets "EB"; with none the result is "SS".
	/// </summary>
	public string powerKey(BBCharacter character) {
		if((character.inventoryItemQuantity("AvatarEnergyBlast") > 0)) {
			return "EB";	
		}
		if((character.inventoryItemQuantity("AvatarETS") > 0)) {
			return "ETS";	
		}
		if((character.inventoryItemQuantity("AvatarPsionic") > 0)) {
			return "PSI";	
		}
		return "SS";
	}


	/// <summary>
	/// Same first-match rule as powerKey, defaulting to look "5" when no look flag is positive.
	/// </summary>
	public string lookKey(BBCharacter character) {
		if((character.inventoryItemQuantity("AvatarLook1") > 0)) { 
			return "1";	
		}
		if((character.inventoryItemQuantity("AvatarLook2") > 0)) {
			return "2";	
		}
		if((character.inventoryItemQuantity("AvatarLook3") > 0)) {
			return "3";	
		}
		if((character.inventoryItemQuantity("AvatarLook4") > 0))
		{
			return "4";
		}
		return "5";
	}
	
	
	
	public override void setImage(string textureName) {

		// For "automatic", a male Energy Blast character with look 3 resolves to "HeroGenEBMale3".
		string baseName = textureName.Replace(".png", string.Empty).Replace(".jpg", string.Empty).Replace(".jpeg", string.Empty);
		if(textureName=="automatic") {
			//resolve the correct name
			BBCharacter character = BBGameController.instance.character;
			baseName = "HeroGen" + powerKey( character ) + genderKey( character ) + lookKey( character );
		}
		// For generated names the last character is the look digit, so "HeroGenEBMale3" selects
		// the sprite "head3".
		string lookID = baseName.Substring(baseName.Length - 1);

		if(atlasCopy != null) {
			Destroy (atlasCopy.spriteMaterial);
			Destroy (atlasCopy.gameObject);
		}
		GameObject atlasObject = GameObject.Instantiate(atlasFromName(baseName).gameObject) as GameObject;
		atlasCopy = atlasObject.GetComponent<UIAtlas>();
		// The new Material copies the atlas material, so the SetColor calls in setColorsTo change
		// this copy and not the material of the instantiated atlas asset.
		atlasCopy.spriteMaterial = new Material(atlasCopy.spriteMaterial);
		head.atlas = atlasCopy;
		body.atlas = atlasCopy;

		// Assigning transform.parent keeps world transforms, so the sprites are made pixel-perfect
		// under the grandparent and reattached while the parent has unit scale; restoring
		// cachedScale then scales them together with the parent.
		Transform parent = head.transform.parent;
		Vector3 cachedScale = parent.localScale;
        
		body.spriteName = "body";
		head.spriteName = "head" + lookID;
        
		head.transform.parent = parent.parent;
		head.MakePixelPerfect();
		body.transform.parent = parent.parent;
		body.MakePixelPerfect();
		parent.localScale = Vector3.one;
		body.transform.parent = parent;
		head.transform.parent = parent;
		parent.localScale = cachedScale;
		
		setColorsToCharacter();
		
		// The requested name, including "automatic", is appended to the object name on every call.
		name = name + textureName;
		
		// Stores the resolved name, for example "HeroGenEBMale3" rather than "automatic".
		imageName = baseName;

	}
	
	public void setColorsTo(Color colorA, Color colorB, Color colorC) {
		// Both sprites get the same three shader colors, so head and body stay tinted alike.
		Material material = body.material;
		material.SetColor("_ColorA", colorA);
		material.SetColor("_ColorB", colorB);
		material.SetColor("_ColorC", colorC);
		material = head.material;
		material.SetColor("_ColorA", colorA);
		material.SetColor("_ColorB", colorB);
		material.SetColor("_ColorC", colorC);
	}
	
	public void setColorsToCharacter() {
		setColorsTo(primaryColor(), secondaryColor(), tertiaryColor());
	}
	
	
	/// <summary>
	/// Matching is case-insensitive by substring; the female patterns are tested first, and any
	/// name matching none of the eight falls back to femaleETSAtlas.
	/// </summary>
	public UIAtlas atlasFromName(string name) {
		if(name.ToLower().Contains("herogenpsifemale")) {
			return femalePSIAtlas;
		}
		if(name.ToLower().Contains("herogenssfemale")) {
			return femaleSSAtlas;
		}
		if(name.ToLower().Contains("herogenetsfemale")) {
			return femaleETSAtlas;
		}
		if(name.ToLower().Contains("herogenebfemale")) {
			return femaleEBAtlas;
		}
		if(name.ToLower().Contains("herogenpsimale")) {
			return malePSIAtlas;
		}
		if(name.ToLower().Contains("herogenssmale")) {
			return maleSSAtlas;
		}
		if(name.ToLower().Contains("herogenetsmale")) {
			return maleETSAtlas;
		}
		if(name.ToLower().Contains("herogenebmale")) {
			return maleEBAtlas;
		}
		return femaleETSAtlas;
	}
	
	public override void setImagePosition() {
		padding = BBConfigManager.instance.paddingForKey(configKeyForPreset("padding"));
		// The widget is centred vertically on its block; horizontally it moves half the spare
		// column width toward its side. With column 1000 and widget 600, rightHalf gives x = 200
		// and leftThird gives x = -200; other positions stay at 0.
		float y = normalHeight / -2.0f;
		float x = 0;
		float diff = columnWidth - widgetWidth;
		
		if(pagePosition == BBMMPrefabPosition.rightThird || pagePosition == BBMMPrefabPosition.rightHalf || pagePosition == BBMMPrefabPosition.rightTwoThirds) {
			x = diff / 2.0f;
		}
		if(pagePosition == BBMMPrefabPosition.leftThird || pagePosition == BBMMPrefabPosition.leftHalf || pagePosition == BBMMPrefabPosition.leftTwoThirds) {
			x = diff / -2.0f;
		}
		
		widget.transform.localPosition = new Vector3(
			x, 
			y,
			widget.transform.localPosition.z);
		widgetOutline.transform.localPosition = new Vector3(
			x, 
			y,
			widgetOutline.transform.localPosition.z);
		
		// sizerThing takes the widget's z rather than its own.
		sizerThing.transform.localPosition = new Vector3(
			x, 
			y,
			widget.transform.localPosition.z);
	}
	
	public void setSize() {
	}
	
    public override void prefabShouldShow() {
		setImagePosition();
    }
	
	public static Color primaryColor()
	{
		return componentColor("AvatarPrimaryRed", "AvatarPrimaryGreen", "AvatarPrimaryBlue");
	}
	
	public static Color secondaryColor()
	{
		return componentColor("AvatarSecondaryRed", "AvatarSecondaryGreen", "AvatarSecondaryBlue");
	}

	public static Color tertiaryColor()
	{
		return componentColor("AvatarAcessoryRed", "AvatarAcessoryGreen", "AvatarAcessoryBlue");
	}

	/// <summary>
	/// Inventory quantities are divided by 255, so 255 gives 1.0 and 127 gives about 0.498; the
	/// three-argument Color constructor sets alpha to 1.
	/// </summary>
	public static Color componentColor(string redID, string greenID, string blueID)
	{
		float r = BBGameController.instance.character.inventoryItemQuantity(redID) / 255.0f;
		float g = BBGameController.instance.character.inventoryItemQuantity(greenID) / 255.0f;
		float b = BBGameController.instance.character.inventoryItemQuantity(blueID) / 255.0f;
		return new Color(r, g, b);
	}
	
	
}
