/*
 * A click opens the main popup with configured text and yes/no labels. Yes calls goBack on the
 * game controller after half a second; no does nothing.
 */
using UnityEngine;

public class BBGoBack : MonoBehaviour
{

	void OnClick ()
	{
		BBPopupPanel popup  = BBPopupPanel.mainPopup();
		
		
		
		popup.setMainContent(BBConfigManager.instance.stringForKey("go back popup"));
		popup.setButtonLabel(0, BBConfigManager.instance.stringForKey("go back yes"));
		popup.setButtonAction(0, ()=>{
			
			okDidPress();
		});
		
		popup.setButtonLabel(1, BBConfigManager.instance.stringForKey("go back no"));
		popup.setButtonAction(1, ()=>{
			
			noDidPress();
		});
				
		popup.show();
	}
	
	public void okDidPress()
	{
		BBGameController.instance.Invoke("goBack", 0.5f);
	}
	
	public void noDidPress()
	{
		
	}
}
