/*
 * Shows and toggles the sound-effects setting stored in PlayerPrefs under BBSoundEffectsOn, where
 * a missing key counts as on (1). A click writes the opposite value, swaps which of the two
 * sprites is active, and then tells BBSoundFX that the setting changed.
 */
using UnityEngine;

public class BBActionSoundToggle : MonoBehaviour {
	public BBTextMesh theText;
	public GameObject soundOnSprite;
	public GameObject soundOffSprite;

	public void updateDisplay()
	{
		theText.setContent (" ");
		soundOnSprite.SetActive (false);
		soundOffSprite.SetActive (false);

		//audio on
		if (PlayerPrefs.GetInt ("BBSoundEffectsOn", 1) == 1) {
			soundOnSprite.SetActive(true);
		}
		else{
			//Audio off
			soundOffSprite.SetActive(true);			
		}
	}
	
	void OnClick()
	{
		if (PlayerPrefs.GetInt ("BBSoundEffectsOn", 1) == 1) {
			soundOff();
		}
		else{
			soundOn();
		}

		// Runs after the new value is stored, so BBSoundFX reads the updated setting.
		BBSoundFX.instance.soundPrefsDidUpdate ();
	}

	void soundOff()
	{
		PlayerPrefs.SetInt ("BBSoundEffectsOn",0);
		
		soundOnSprite.SetActive (false);
		soundOffSprite.SetActive (true);
	}

	void soundOn()
	{
		soundOnSprite.SetActive (true);
		soundOffSprite.SetActive (false);	
		PlayerPrefs.SetInt ("BBSoundEffectsOn",1);
	}
}
