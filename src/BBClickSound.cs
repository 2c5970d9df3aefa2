/*
 * Plays the shared click sound through BBSoundFX whenever this object is clicked.
 */
using UnityEngine;

public class BBClickSound : MonoBehaviour {

	void OnClick()
	{
		BBSoundFX.instance.PlayClickSound ();
	}
}
