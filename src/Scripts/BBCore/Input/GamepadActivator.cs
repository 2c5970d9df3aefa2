/*
 * Shows every object in activateList only when the gamepad state matches activeWithGamepad, and
 * hides them otherwise; the check runs each time the component is enabled or updateDisplay is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamepadActivator : MonoBehaviour {
	public bool activeWithGamepad;
	public List<GameObject> activateList;
			
	public void OnEnable () {
		updateDisplay();
	}
	
	public void updateDisplay () {
		
		
		if (activateList == null || activateList.Count == 0) {
			return;
		}
		
		bool shouldEnable = false;

		if (GamepadController.instance.gamepadIsActive && activeWithGamepad) {
			shouldEnable = true;
		} else if (!GamepadController.instance.gamepadIsActive && !activeWithGamepad) {
			shouldEnable = true;	
		}
		
		foreach (GameObject gObject in activateList) {
			gObject.SetActive(shouldEnable);
		}
	}
}
