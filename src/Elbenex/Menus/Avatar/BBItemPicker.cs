/*
 * Each click makes the next entry of itemIDs the only one owned: all listed items go to 0 and the
 * chosen one to 1, then BBCharacterStateDidChange is posted.
 */
using UnityEngine;

public class BBItemPicker : MonoBehaviour
{
	public string [] itemIDs;
	private int itemIndex;
	
	void Start ()
	{
		setNextItem(0);
	}
	
	void OnClick ()
	{
		setNextItem(itemIndex + 1);
	}	
	
	void dropAllItems ()
	{
		for(int i = 0; i < itemIDs.Length; i ++)
		{
			BBGameController.instance.character.setItem(itemIDs[i],0);
		}
	}
	
	void setNextItem (int index)
	{
		dropAllItems();
		itemIndex = index;
		// With three IDs, a click at index 2 wraps to 0.
		if(itemIndex >= itemIDs.Length)
		{
			itemIndex = 0;
		}
		
		BBGameController.instance.character.setItem(itemIDs[itemIndex],1);
		BBNotificationServer.instance.postNotification("BBCharacterStateDidChange");
	}
}
