using UnityEngine;

public class GamepadControlledButton : MonoBehaviour {
	public GameObject gamepadSprite;
	
	public void setGamepadSelected(bool isSelected) {
		// don't have a gamepad sprite and they aren't the gamepad that is 
		// active? stop here!
		if (!GamepadController.instance.gamepadIsActive) {
			return;
		}
				
		if (gamepadSprite != null) { 
			if (isSelected)  {
				BBSoundFX.instance.PlayClickSound();
				gamepadSprite.gameObject.SetActive(true);
				// DontRequireReceiver lets this run without error when no ancestor handles
				// buttonWasSelectedByGamepad.
				SendMessageUpwards("buttonWasSelectedByGamepad", gameObject, SendMessageOptions.DontRequireReceiver);
			} else {
				gamepadSprite.gameObject.SetActive(false);
			}
		}
	}
	
	// so your parent class can fire this to cause the _accept_
	// event for the button.
	// the child should complete the method
	public void gamepadDidPress() {
		// i hope nobody using XBoxInputController uses this method!!!
		SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	
	// deactivateCollider() used to deactivate the Collider component.
	// this is necessary to avoid issue where Gamepad Sprite remine active
	// when you go from home screen back to Cards
	public void deactivateCollider() {
		// Unlike setGamepadSelected, this does not check gamepadSprite for null, so it must be
		// assigned.
		gamepadSprite.gameObject.SetActive(false);
	}
}
