/*
 * When an option is pressed, logs and then loads the shortcut named in config under "shortcut to
 * load".
 */
using UnityEngine;
using AssemblyCSharp;

public class BBLoadShortcut : MonoBehaviour {
	
	private void optionBlockDidPress() {
		UnityEngine.Debug.Log("THIS IS WORKING:" + BBConfigManager.instance.stringForKey("shortcut to load"));
		BBMasterLayout.instance.goToShortcut(BBConfigManager.instance.stringForKey("shortcut to load"));
	}
	
}
