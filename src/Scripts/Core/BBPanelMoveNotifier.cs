/*
 * Relays the panel's will-move-out and will-move-in messages to a target object under configurable
 * method names, and does nothing when no target is set.
 */
using UnityEngine;

public class BBPanelMoveNotifier : MonoBehaviour {
	public GameObject target;
	public string moveOutMessage;
	public string moveInMessage;
	/// <summary>
	/// Being private does not stop the SendMessage call from BBPanelMover on the same object from
	/// reaching this method.
	/// </summary>
	private void panelWillMoveOut() {
		if (target == null)
			return;
		target.SendMessage(moveOutMessage, SendMessageOptions.DontRequireReceiver);
	}
	public void panelDidMoveOut() {
	}
	
	private void panelWillMoveIn() {
		if (target == null)
			return;
		target.SendMessage(moveInMessage, SendMessageOptions.DontRequireReceiver);
	}
}
