/*
 * Keeps the target active only while the character holds at least one of gameID, checking at start
 * and on every character state change.
 */
using UnityEngine;

public class BBInventoryGameobjectToggle : MonoBehaviour  {



	public string gameID;
	public GameObject target;
		
	private void Start()
	{
		target.SetActive(false);
		BBNotificationServer.instance.addObserver(gameObject,"BBCharacterStateDidChange");
		
		BBCharacterStateDidChange();
	}
	
	
	
	public void BBCharacterStateDidChange()
	{
		if(BBGameController.instance.character == null)
		{
			return;
		}
		
		
		if(BBGameController.instance.character.inventoryItemQuantity(gameID) > 0)
		{
			// An already active target was shown before, so "firstTimeActive" is sent only on the
			// change from hidden to shown.
			if(target.activeSelf == true)
			{
				// don't go deeper
				return;
			}
			
			target.SetActive(true);
			Debug.Log("FIRST TIME BAM!");

			SendMessage("firstTimeActive", SendMessageOptions.DontRequireReceiver);
			
		}
		else
		{
			target.SetActive(false);
		}
		
		
	}
}
