/*
 * Registers at Start for the ChangeFacebookLoadingText notification, whose string argument is
 * passed to the mesh's setContent.
 */
using UnityEngine;

public class BBTextMeshChanger : MonoBehaviour {
	public BBTextMesh		myMesh;

	// *************************************************
	// *************************************************
	// *************************************************
	
	public void Start() {
		BBNotificationServer.instance.addObserver(gameObject, "ChangeFacebookLoadingText");
	}
	
	
	public void ChangeFacebookLoadingText(string content) {
		 Debug.Log("change facebook loading text!!!!!!! " + content);
		myMesh.setContent (content);
	}
	

}
