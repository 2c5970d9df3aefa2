/*
 * updateDisplay shows the config string stored under key.
 */
using UnityEngine;

public class BBTextMeshLocalizer : MonoBehaviour {
	public BBTextMesh	myMesh;
	
	public string	key;

	public void updateDisplay() {
		myMesh.setContent(BBConfigManager.instance.stringForKey(key));
	}
}
