/*
 * Enables this object's UISprite only when the character owns gameID, or only when it does not if
 * invert is set.
 */
using UnityEngine;

public class BBShowItem : MonoBehaviour
{
	public string gameID = "AvatarMale";
	public bool invert;
	private void updateItemStatus()
	{
		UISprite theSprite = GetComponent<UISprite>();
		if(theSprite == null)
		{
			return;
		}
		
		if(BBGameController.instance.character.inventoryItemQuantity(gameID) > 0)
		{
			theSprite.enabled = true;
		}
		else
		{
			theSprite.enabled = false;
		}
		
		if(invert)
		{
			theSprite.enabled = !theSprite.enabled;
		}
	}
}
