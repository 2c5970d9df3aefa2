/*
 * Receives CardScroll's didScroll broadcast and only logs it.
 */
using UnityEngine;

public class ScrollDeactivator : MonoBehaviour {
	
	
	
	public void didScroll(){
		Debug.Log("didScroll");
	}
	
}
