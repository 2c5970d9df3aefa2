using System;
using InControl;
using UnityEngine;

// Typed words for the pad and the keyboard: a, b, x, y and the d-pad's left, right, up, down press that
// control of the gamepad device; esc presses the keyboard's Escape. A press lasts one frame.
public static class Gamepad {

	public static void Press(string word) {
		InputDevice pad = InputManager.ActiveDevice;
		InputControl control = word switch {
			"a" => pad.Action1, "b" => pad.Action2, "x" => pad.Action3, "y" => pad.Action4,
			"left" => pad.DPadLeft, "right" => pad.DPadRight, "up" => pad.DPadUp, "down" => pad.DPadDown, _ => null
		};
		Action<bool> set = control != null ? control.SetState : word == "esc" ? down => EngineHost.SetKey(KeyCode.Escape, down) : null;
		if (set != null) {
			set(true);
			EngineHost.Frame();
			set(false);
			EngineHost.Frame();
		}
	}
}
