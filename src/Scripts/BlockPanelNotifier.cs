/*
 * Receives moveInDidFinish and moveOutDidBegin and takes no action on either.
 */
using UnityEngine;

public class BlockPanelNotifier : MonoBehaviour {
	public void moveInDidFinish() {
		
		
	}
	public void moveOutDidBegin() {
		
		
	}
}
