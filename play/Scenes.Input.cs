using System.Collections.Generic;
using UnityEngine;

// Input: the gamepad router, bootstrapped before the cloud since BBMasterLayout pushes its responder when the
// download completes (`-gamepadActive` starts in gamepad mode), and the keyboard's Esc, Menu and BackQuote keys.
public static partial class Scenes {

	static void AddInput(GameObject control, List<GameObject> preCloud) {
		GameObject gamepad = Child(control, "GamepadController");
		gamepad.AddComponent<GamepadController>();
		preCloud.Add(gamepad);
		Child(control, "Keyboard").AddComponent<BBKeyboardInputHandler>();
	}
}
