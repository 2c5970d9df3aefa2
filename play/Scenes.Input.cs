using System.Collections.Generic;
using UnityEngine;

// Input: the gamepad router, bootstrapped before the cloud since BBMasterLayout pushes its responder when the
// download completes (`-gamepadActive` starts in gamepad mode), the keyboard's Esc, Menu and BackQuote keys, and in the UI
// the desktop cursor: an arrow and the two page-flip cursors, one shown, following the mouse.
public static partial class Scenes {

	static void AddInput(GameObject control, List<GameObject> preCloud) {
		GameObject gamepad = Child(control, "GamepadController");
		gamepad.AddComponent<GamepadController>();
		preCloud.Add(gamepad);
		Child(control, "Keyboard").AddComponent<BBKeyboardInputHandler>();
	}

	static void AddCursor(GameObject ui) {
		MouseFollower cursor = Child(ui, "Cursor").AddComponent<MouseFollower>();
		cursor.arrowCursor = cursor.currentCursor = Child(cursor.gameObject, "Arrow");
		cursor.leftFlipCursor = Child(cursor.gameObject, "LeftFlip");
		cursor.rightFlipCursor = Child(cursor.gameObject, "RightFlip");
	}
}
