/*
 * On click, sends movePanelOut up this object's hierarchy, then sends message to targetObject. The
 * send happens at once when delay is exactly zero, otherwise after delay seconds; missing
 * receivers are ignored.
 */
using UnityEngine;

public class BBActionOpenPanelWithDelay : MonoBehaviour
{
	public GameObject targetObject;
	public float delay;
	public string message = "movePanelIn";

	private void OnClick()
	{
		// move me off
		this.SendMessageUpwards("movePanelOut", SendMessageOptions.DontRequireReceiver);

		// move open!
		if (this.delay == 0.0f)
			this.performAction();
		else
			base.Invoke("performAction", this.delay);
	}

	private void performAction()
	{
		this.targetObject.SendMessage(this.message, SendMessageOptions.DontRequireReceiver);
	}
}
