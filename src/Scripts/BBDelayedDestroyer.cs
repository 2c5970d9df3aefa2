/*
 * Destroys its own GameObject destructionDelay seconds after markForDestruction is called.
 */
using UnityEngine;

public class BBDelayedDestroyer : MonoBehaviour {
	public float destructionDelay = 1f;
	
	public void markForDestruction() {
		this.Invoke("destroyMe", this.destructionDelay);
	}

	public void destroyMe() {
		GameObject.Destroy(this.gameObject);
	}
}
