/*
 * Shows or hides one sprite or model depending on whether the current character owns itemID,
 * checked at Start and on each BBCharacterStateDidChange notification.
 */
using UnityEngine;

public class BBAvatarItem : MonoBehaviour
{
	public string itemID;
	public GameObject itemModel;
	public UISprite mySprite;
	
	// Use this for initialization
	public void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBCharacterStateDidChange");
		BBCharacterStateDidChange();
	}
	
	public void BBCharacterStateDidChange()
	{
		if(BBGameController.instance.character.inventoryItemQuantity(itemID) > 0)
		{
			setState(true);
		}
		else
		{
			setState(false);
		}
	}
	
	/// <summary>
	/// A UISprite on this object takes precedence over itemModel; with neither, nothing changes.
	/// </summary>
	public void setState(bool theState)
	{
		if(mySprite == null)
		{
			mySprite = GetComponent<UISprite>();
		}
		
		if(mySprite == null && itemModel == null)
		{
			return;
		}
		
		if(mySprite == null)
		{
			itemModel.SetActive(theState);
		}
		else
		{
			mySprite.enabled = theState;
		}
	}
}
