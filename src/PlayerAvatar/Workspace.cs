/*
 * Destroys its own game object in Awake, so it is removed as soon as it wakes.
 */
using UnityEngine;

	public class Workspace : MonoBehaviour {
	void Awake()
	{
		Destroy(gameObject);
	}
}
