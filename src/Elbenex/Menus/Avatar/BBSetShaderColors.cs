/*
 * Sets three shader colors on this object's UISprite material from nine character item quantities,
 * each read as 0 to 255 and divided by 255. With updateOnStart it applies them once at Start.
 * Otherwise it applies nothing at Start and waits for BBColorPalletteDidChange notifications
 * instead.
 */
using UnityEngine;

public class BBSetShaderColors : MonoBehaviour {
	
	public bool updateOnStart;
	
	/// <summary>
	/// These are item names, editable per instance; the tertiary set feeds _ColorC.
	/// </summary>
	public string primaryRedID= "AvatarPrimaryRed";
	public string primaryGreenID = "AvatarPrimaryGreen";
	public string primaryBlueID = "AvatarPrimaryBlue";
	
	public string secondaryRedID = "AvatarSecondaryRed";
	public string secondaryGreenID = "AvatarSecondaryGreen";
	public string secondaryBlueID = "AvatarSecondaryBlue";
	
	public string tertiaryRedID = "AvatarAcessoryRed";
	public string tertiaryGreenID = "AvatarAcessoryGreen";
	public string tertiaryBlueID = "AvatarAcessoryBlue";
	
	// Use this for initialization
	void Start ()
	{
		if(updateOnStart)
		{
			updateItemStatus();
		}
		else
		{
			BBNotificationServer.instance.addObserver(gameObject,"BBColorPalletteDidChange");
		}
	}
	
	public void BBColorPalletteDidChange()
	{
		updateItemStatus();
	}
	
	void updateItemStatus()
	{
		// A UISprite must be on this object for its material to receive _ColorA, _ColorB and
		// _ColorC.
		UISprite theSprite = GetComponent<UISprite>();
		Material theMat = theSprite.material;
		theMat.SetColor("_ColorA",primaryColor());
		theMat.SetColor("_ColorB",secondaryColor());
		theMat.SetColor("_ColorC",tertiaryColor());
	}
	
	public Color primaryColor()
	{
		return componentColor(primaryRedID,primaryGreenID,primaryBlueID);
	}
	
	public Color secondaryColor()
	{
		return componentColor(secondaryRedID,secondaryGreenID,secondaryBlueID);
	}
	
	public Color tertiaryColor()
	{
		return componentColor(tertiaryRedID,tertiaryGreenID,tertiaryBlueID);
	}
	
	public Color componentColor(string redID, string greenID, string blueID)
	{
		// Example: a quantity of 102 gives 0.4. Dividing by 255.0f keeps the result fractional,
		// and the three-argument Color constructor leaves alpha at 1.
		float r = BBGameController.instance.character.inventoryItemQuantity(redID) / 255.0f;
		float g = BBGameController.instance.character.inventoryItemQuantity(greenID) / 255.0f;
		float b = BBGameController.instance.character.inventoryItemQuantity(blueID) / 255.0f;
		return new Color(r,g,b);
	}
}
