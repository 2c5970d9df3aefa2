// Stand-in for UnityEngine (Unity 4): the host's handle on the engine (paths, scenes, frames, taps, input, reset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class EngineHost {
		public static string ResourcesPath = "Resources";
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		public static bool HasQuit;
		public static bool InternetReachable = true;
		public static readonly List<string> Errors = new List<string>();

		public static IEnumerable<GameObject> Objects => Engine.Live();
		public static void RegisterScene(string name, Action build) => Engine.scenes.Add((name, build));
		public static void Frame() => Engine.Frame();
		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static GameObject Prefab(string name) => new GameObject(name, true);

		public static void Click(GameObject go) {
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		public static IList<string> GUIButtons => GUILayout.drawn;
		public static void ClickGUI(string text) => GUILayout.clicked = text;
		public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
		public static void SetMouse(Vector3 position, bool buttonDown) { Input.mousePosition = position; Input.Set(KeyCode.Mouse0, buttonDown); }
		public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? new Touch[0];
		public static void SetScreenSize(int width, int height) { Screen.w = width; Screen.h = height; }

		public static void Reset() {
			Engine.Reset();
			Resources.cache.Clear();
			PlayerPrefs.Reload();
			Input.Reset();
			Screen.Reset();
			Errors.Clear();
			HasQuit = false;
			InternetReachable = true;
			RenderTexture.active = null;
		}
	}
}
