/*
 * Shows the target one second after a config update or section change, but only when a character
 * exists and "show menu button" is true; otherwise it is hidden. A section change hides it
 * immediately.
 */
using UnityEngine;
using App42.ServiceApi.Json.Lib;

public class BBMenuButtonToggle : MonoBehaviour  {
		
	public string gameID;

	public GameObject target;

	private void Start()
	{
		target.SetActive(false);
		BBNotificationServer.instance.addObserver(gameObject,"BBConfigDidUpdate");
		BBNotificationServer.instance.addObserver(gameObject,"BBSectionWillChange");
		
		BBCharacterStateDidChange();
	}
	
	public void BBSectionWillChange()
	{
		CancelInvoke("checkState");
		hideButton();
		Invoke("checkState",1f);

	}
	
	public void BBGamepadControllerDidRegisterMenuOpen()
	{
		
	}


	public void BBCharacterStateDidChange()
	{
		
	}
	
	public void BBConfigDidUpdate()
	{
		// Cancelling the pending check collapses several updates into one delayed check.
		CancelInvoke("checkState");
		Invoke("checkState",1f);
	}
	
	
	
	public void hideButton()
	{

		target.SetActive(false);
	}
	
	
	public void checkState()
	{
		if(BBGameController.instance.character == null)
		{
			return;
		}

		if(!BBConfigManager.instance.boolForKey("show menu button"))
		{
			target.SetActive(false);
			return;
		}
		
		
		target.SetActive(true);
	}
}
