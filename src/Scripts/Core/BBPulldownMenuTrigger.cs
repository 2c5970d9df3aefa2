/*
 * Subscribes this object to BBPullDownMenuDidTrigger, and on that notification sends it the
 * configured message, OnClick by default.
 */
using UnityEngine;

public class BBPulldownMenuTrigger : MonoBehaviour {
	
	public string message = "OnClick";

	// Use this for initialization
	void Start () {
		BBNotificationServer.instance.addObserver(this.gameObject, "BBPullDownMenuDidTrigger");
	}
	
	
	public void BBPullDownMenuDidTrigger() {
		SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
