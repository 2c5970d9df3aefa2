/*
 * Each time the panel starts moving in, sends movePanelOut to this object after delayTime seconds.
 */
using UnityEngine;

public class BBPanelRetractor : MonoBehaviour
{
	public float delayTime = 10f;
	
	public void panelWillMoveIn()
	{
		Invoke("retractPanel", delayTime);
	}

	public void retractPanel()
	{
		SendMessage("movePanelOut", SendMessageOptions.DontRequireReceiver);

	}

}
