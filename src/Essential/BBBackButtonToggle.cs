/*
 * Toggles every back-button target one second after a config update or section change; targets
 * start hidden, and a section change hides them at once. They are shown only when a character
 * exists, "show back button" is true and, if disableAtEnd is set, the layout is waiting for a tap.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBBackButtonToggle : MonoBehaviour  {

	public List<GameObject> targetList;
	public bool disableAtEnd;
	
	private bool _invoking;

	private void Start()
	{
		foreach(GameObject t in targetList)
		{
			t.SetActive(false);
		}

		BBNotificationServer.instance.addObserver(gameObject,"BBConfigDidUpdate");
		BBNotificationServer.instance.addObserver(gameObject,"BBSectionWillChange");
		
		BBCharacterStateDidChange();
	}
	
	public void BBSectionWillChange()
	{
		// Cancelling first means a burst of changes yields a single check, one second after the
		// last change.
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
		CancelInvoke("checkState");
		Invoke("checkState",1f);
	}
	
	
	
	public void hideButton()
	{

		foreach(GameObject t in targetList)
		{
			t.SetActive(false);
		}
		

	}
	
	
	public void checkState()
	{
		// With no character yet, the targets keep whatever state they already had.
		if(BBGameController.instance.character == null)
		{
			return;
		}

		if(!BBConfigManager.instance.boolForKey("show back button"))
		{
			foreach(GameObject t in targetList)
			{
				t.SetActive(false);
			}
			
			return;
		}
		if(disableAtEnd == true && BBMasterLayout.instance.waitMode != BBWaitMode.TAP)
		{
			foreach(GameObject t in targetList)
			{
				t.SetActive(false);
			}
			
			return;

			
		}
		
		
		foreach(GameObject t in targetList)
		{
			t.SetActive(true);
		}
		
		
	}
}
