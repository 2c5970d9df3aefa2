// Stand-in for InControl 1.x (gamepad input): one device whose controls the host sets; InputManager.Update turns that state into this frame's presses and releases.
using UnityEngine;

namespace InControl {
	public static class InputManager {
		static ulong tick;

		public static string Version { get { return "1.0"; } }
		public static InputDevice ActiveDevice { get; private set; } = new InputDevice();

		public static void Setup() {
			tick = 0;
			ActiveDevice = new InputDevice();
		}

		public static void Update() {
			tick++;
			ActiveDevice.Update(tick);
		}
	}

	public class InputDevice {
		public string Name = "Gamepad";
		public ulong LastChangeTick { get; private set; }
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();
		public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl(), Action3 = new InputControl(), Action4 = new InputControl();
		public readonly InputControl LeftTrigger = new InputControl(), RightTrigger = new InputControl(), LeftBumper = new InputControl(), RightBumper = new InputControl();
		public readonly InputControl DPadUp = new InputControl(), DPadDown = new InputControl(), DPadLeft = new InputControl(), DPadRight = new InputControl();
		public readonly InputControl LeftStickX = new InputControl(), LeftStickY = new InputControl(), RightStickX = new InputControl(), RightStickY = new InputControl();
		readonly InputControl[] controls;

		internal InputDevice() {
			controls = new[] { Action1, Action2, Action3, Action4, LeftTrigger, RightTrigger, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight, LeftStickX, LeftStickY, RightStickX, RightStickY };
		}

		internal void Update(ulong tick) {
			foreach (InputControl control in controls) {
				if (control.Update()) {
					LastChangeTick = tick;
				}
			}
			// The direction is the left stick, or the d-pad while the stick rests.
			float x = LeftStickX != 0 ? LeftStickX : (DPadRight.IsPressed ? 1 : 0) - (DPadLeft.IsPressed ? 1 : 0);
			float y = LeftStickY != 0 ? LeftStickY : (DPadUp.IsPressed ? 1 : 0) - (DPadDown.IsPressed ? 1 : 0);
			Direction.Vector = new Vector2(x, y);
		}
	}

	public class InputControl {
		float next, value;

		public bool IsPressed { get { return value != 0; } }
		public bool WasPressed { get; private set; }
		public bool WasReleased { get; private set; }

		public void SetState(bool pressed) { next = pressed ? 1 : 0; }

		internal bool Update() {
			bool was = IsPressed;
			bool changed = next != value;
			value = next;
			WasPressed = IsPressed && !was;
			WasReleased = was && !IsPressed;
			return changed;
		}

		public static implicit operator float(InputControl control) { return control.value; }
	}

	public class TwoAxisInputControl {
		public Vector2 Vector { get; internal set; }
	}
}
