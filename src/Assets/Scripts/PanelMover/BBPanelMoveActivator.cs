/*
 * Deactivates a set of objects at Start and on panelDidMoveOut, and activates them on
 * panelWillMoveIn. With allChildren set, the set is this transform's direct children instead of
 * objectsToActivate.
 */
using UnityEngine;

public class BBPanelMoveActivator : MonoBehaviour
{
	public GameObject[] objectsToActivate;
	public bool allChildren;

	private void Start ()
	{
		setObjectsActive (false);
	}

	public void panelDidMoveOut ()
	{
		setObjectsActive (false);
	}

	public void panelWillMoveIn ()
	{
		setObjectsActive (true);
	}

	private void setObjectsActive (bool active)
	{
		if (allChildren) {
			foreach (Transform t in transform) {
				t.gameObject.SetActive (active);
			}
			return;
		}
		for (int i=0; i<objectsToActivate.Length; i++) {
			objectsToActivate [i].SetActive (active);
		}
	}
}
