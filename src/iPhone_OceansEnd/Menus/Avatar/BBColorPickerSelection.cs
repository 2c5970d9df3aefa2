/*
 * Moves this selection marker onto a chosen object's x and y while keeping its own z. At Start it
 * selects startSelected and sends it setColor.
 */
using UnityEngine;

public class BBColorPickerSelection : MonoBehaviour
{
	public GameObject startSelected;
	void Start ()
	{
		selectMe(startSelected);
		startSelected.SendMessage("setColor",SendMessageOptions.DontRequireReceiver);
	}
	
	public void selectMe(GameObject objectToSelect)
	{
		Vector3 position = objectToSelect.transform.localPosition;
		position.z = transform.localPosition.z;
		transform.localPosition = position;
	}
}
