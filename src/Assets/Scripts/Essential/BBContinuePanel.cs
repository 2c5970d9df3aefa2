/*
 * When the panel moves in, hides all three platform variants and then shows only the one named by
 * the "continuepanel" config string.
 */
using UnityEngine;

public class BBContinuePanel : MonoBehaviour {

	
	public GameObject mobilePanel;
	public GameObject desktopPanel;
	public GameObject firetvPanel;
	
	
	void panelWillMoveIn()
	{
		mobilePanel.SetActive(false);
		desktopPanel.SetActive(false);
		firetvPanel.SetActive(false);
		
		
		// Any value other than "mobile", "desktop" or "firetv" leaves all three hidden.
		if(BBConfigManager.instance.stringForKey("continuepanel") == "mobile")
		{
			mobilePanel.SetActive(true);
			return;
		}
		
		if(BBConfigManager.instance.stringForKey("continuepanel") == "desktop")
		{
			desktopPanel.SetActive(true);
			return;
		}

		
		
		if(BBConfigManager.instance.stringForKey("continuepanel") == "firetv")
		{
			firetvPanel.SetActive(true);
			return;
		}
		
		
	}
	
}
