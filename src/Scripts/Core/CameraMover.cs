/*
 * Moves this object to moveTo, in local space, when the scene starts.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour {
	public Vector3 moveTo;
	
	private void Start () {
		transform.localPosition = moveTo;
	}
}
