/*
 * Relays the BBShowClueAnimation notification as a startAnimation message to components on the
 * same GameObject.
 */
using UnityEngine;

public class ClueAnimatorNotifier : MonoBehaviour {

	public void Start(){
		BBNotificationServer.instance.addObserver(gameObject, "BBShowClueAnimation");
	}
	
	public void BBShowClueAnimation(){
		SendMessage("startAnimation", SendMessageOptions.DontRequireReceiver);
	}
	
}
