/*
 * When an option is pressed, jumps to the checkpoint named in config under "checkpoint to load".
 */
using UnityEngine;
using AssemblyCSharp;

public class BBLoadCheckpoint : MonoBehaviour {
	
	private void optionBlockDidPress() {
		UnityEngine.Debug.Log("THIS IS WORKING!");
		BBMasterLayout.instance.goToCheckpoint(BBConfigManager.instance.stringForKey("checkpoint to load"));
	}
}
