/*
 * Turns theCamera on when the panel starts or finishes moving in, and off only once it has fully
 * moved out.
 */
using UnityEngine;

public class PanelCameraActivator : MonoBehaviour {
	
	public Camera theCamera;
	
	public void panelWillMoveIn(){
		Debug.Log("PanelCameraActivator will move in");
		theCamera.enabled = true;
	}
	
	public void panelWillMoveOut(){
		
	}
	
	public void panelDidMoveOut(){
		theCamera.enabled = false;
	}	
	
	public void panelDidMoveIn(){
		
		Debug.Log("PanelCameraActivator did move in");
		theCamera.enabled = true;
	}	
	
}
