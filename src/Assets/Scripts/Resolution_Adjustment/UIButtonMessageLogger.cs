/*
 * Holds an editable note string; its doTouchUp handler is empty.
 */
using UnityEngine;

public class UIButtonMessageLogger : MonoBehaviour {
	
	public string note = "Note";
	
	private void doTouchUp () 
	{
	}
}
