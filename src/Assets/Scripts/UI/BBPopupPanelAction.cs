/*
 * Pops a target panel open on click through BBPopupper and closes it when
 * BBCloseSettingsNotification arrives. didPopup tracks the state, so clicks while the panel is
 * open do nothing. popup and unpop each schedule markPanel 0.1 later to broadcast MarkAsChanged
 * over the panel.
 */
using UnityEngine;


public class BBPopupPanelAction : MonoBehaviour 
{
	public GameObject panelToPop;
	public bool didPopup;
	public bool delay;
	public bool popupOnTouch = true;
	
	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBCloseSettingsNotification");
	}
	
	void OnClick()
	{
		if(!popupOnTouch)
		{
			return;
		}
		if(!didPopup)
		{
			if(delay)
			{
				Invoke("popup",0.1f);
			}
			else
			{
				popup ();
			}
		}
	}
	
	void BBCloseSettingsNotification()
	{
		if(didPopup)
		{
			unpop ();
		}
	}
	
	public void popup()
	{
		didPopup = true;
		panelToPop.BroadcastMessage("panelWillAppear",SendMessageOptions.DontRequireReceiver);
		BBPopupper.lerpPop(panelToPop.transform);
		Invoke("markPanel",0.1f);
	}
	
	public void unpop()
	{
		didPopup = false;
		panelToPop.BroadcastMessage("panelWillDisappear",SendMessageOptions.DontRequireReceiver);
		BBPopupper.lerpUnpop(panelToPop.transform);
		Invoke("markPanel",0.1f);
	}
	
	public void markPanel()
	{
		panelToPop.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
}
