using System;
using InControl;
using UnityEngine;

// Typed words for the pad and the keyboard: a, b, x, y, the d-pad's left, right, up, down, the triggers lt, rt and the
// bumpers lb, rb press that control of the gamepad device; esc presses the keyboard's Escape. A press lasts one frame;
// words joined by + (lt+rt+lb+rb) are held together for HoldFrames. The words of a line, between spaces, are pressed one
// right after another (the pad's combos want left x5 then rt within a second of each other).
public static class Gamepad {

	// 7 seconds: the all-shoulders combo counts down 200 frames of holding before autoplay comes on.
	const int HoldFrames = 210;

	public static void Press(string line) {
		foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			Action<bool>[] sets = Array.ConvertAll(word.Split('+'), Setter);
			if (Array.IndexOf(sets, null) < 0) {
				Array.ForEach(sets, set => set(true));
				EngineHost.Frames(sets.Length > 1 ? HoldFrames : 1);
				Array.ForEach(sets, set => set(false));
				EngineHost.Frame();
			}
		}
	}

	static Action<bool> Setter(string word) {
		InputDevice pad = InputManager.ActiveDevice;
		InputControl control = word switch {
			"a" => pad.Action1, "b" => pad.Action2, "x" => pad.Action3, "y" => pad.Action4,
			"left" => pad.DPadLeft, "right" => pad.DPadRight, "up" => pad.DPadUp, "down" => pad.DPadDown,
			"lt" => pad.LeftTrigger, "rt" => pad.RightTrigger, "lb" => pad.LeftBumper, "rb" => pad.RightBumper, _ => null
		};
		return control != null ? control.SetState : word == "esc" ? down => EngineHost.SetKey(KeyCode.Escape, down) : null;
	}
}
