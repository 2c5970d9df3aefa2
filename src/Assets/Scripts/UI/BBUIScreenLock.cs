/*
 * Binds a checkbox to the saved orientation lock. After the late-load notification, it restores
 * the checkbox from PlayerPrefs; later toggles lock or unlock the orientation.
 */
using UnityEngine;

public class BBUIScreenLock : MonoBehaviour
{
    public bool didStart = false;
    public bool isLocked = false;
	
	public void Start()
	{
		BBNotificationServer.instance.addObserver( this.gameObject, "BBLateLoadHasCompleted" );
	}

	public void BBLateLoadHasCompleted()
	{
	    UICheckbox checkbox = this.gameObject.GetComponent<UICheckbox>();
		
		if(PlayerPrefs.GetInt("BBScreenOrientationIsLocked", 0) == 1) {
			checkbox.isChecked = true;
		}
		else {
			checkbox.isChecked = false;
		}
		
			
		didStart = true;
	}
	
	void OnActivate()
	{
		// Ignores activations that arrive before the saved state has been restored.
		if (didStart == false) return;
		
	    UICheckbox checkbox = this.gameObject.GetComponent<UICheckbox>();
		if(checkbox.isChecked == true) {
		    BBSystemHelper.lockOrientation(true);
		}
		else {
		    BBSystemHelper.lockOrientation(false);
		}
		
			
	}
}
