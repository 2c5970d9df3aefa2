// Stand-in for UnityEngine (Unity 4): time, input, screen, application, preferences, resources, web requests and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Time {
		public static float time => (float)Engine.now;
		/// <summary>
		/// Fixed at one thirtieth of a second in this stub, whereas Unity reports the real time the
		/// last frame took.
		/// </summary>
		public static float deltaTime => 1f / 30f;
		public static float timeSinceLevelLoad => (float)(Engine.now - Engine.levelStart);
	}

	public static class Debug {
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		/// <summary>
		/// Besides printing, this stub also adds the message text (or "Null" for a null message) to
		/// EngineHost.Errors, which Unity's LogError does not do.
		/// </summary>
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); EngineHost.Errors.Add(message?.ToString() ?? "Null"); }
		public static void LogError(object message, Object context) => LogError(message);
		internal static void LogException(Exception exception) => LogError(exception.ToString());
	}

	public static class Application {
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath.TrimEnd('/', '\\'); } }
		/// <summary>
		/// Same folder as persistentDataPath in this stub, unlike Unity, where dataPath is the
		/// game's own data folder.
		/// </summary>
		public static string dataPath => persistentDataPath;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability => EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		public static string loadedLevelName => Engine.levelName;
		public static void LoadLevel(int index) => Engine.LoadLevel(index);
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadLevel(levelName);
		/// <summary>
		/// Only logs the URL in this stub; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() {
			foreach (var g in Engine.Live()) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && m.awoken && !m.dead) Engine.Call(m, "OnApplicationQuit");
			PlayerPrefs.Save();
			EngineHost.HasQuit = true;
		}
	}

	// Starts at the size and mode the game last set, kept where Unity keeps them: in the PlayerPrefs file.
	public static class Screen {
		const string WidthKey = "Screenmanager Resolution Width", HeightKey = "Screenmanager Resolution Height", FullScreenKey = "Screenmanager Is Fullscreen mode";
		internal static int w, h;
		static bool full;
		static Screen() => Reset();
		public static int width => w;
		public static int height => h;
		/// <summary>
		/// Fixed at 96 in this stub; Unity reports the display's actual DPI, or 0 when it is
		/// unknown.
		/// </summary>
		public static float dpi => 96;
		/// <summary>
		/// A fixed list of three sizes in this stub, unlike Unity, which lists the modes the
		/// monitor supports.
		/// </summary>
		public static Resolution[] resolutions => new[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
		public static bool fullScreen { get => full; set { full = value; PlayerPrefs.SetInt(FullScreenKey, value ? 1 : 0); } }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; fullScreen = fullscreen; PlayerPrefs.SetInt(WidthKey, width); PlayerPrefs.SetInt(HeightKey, height); }
		internal static void Reset() { w = PlayerPrefs.GetInt(WidthKey, 1024); h = PlayerPrefs.GetInt(HeightKey, 768); full = PlayerPrefs.GetInt(FullScreenKey) == 1; showCursor = true; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class SystemInfo {
		public static string deviceModel => "PC";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), changed = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		internal static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => released.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		/// <summary>
		/// Always 0 in this stub; Unity returns the axis value from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => 0;
		/// <summary>
		/// Built in this stub from the printable key codes that went down this frame, in hash-set
		/// order and with no shift or layout handling, while Unity gives the characters actually
		/// typed.
		/// </summary>
		public static string inputString => new string(down.Where(k => k >= (KeyCode)32 && k < (KeyCode)127).Select(k => (char)k).ToArray());
		internal static void Set(KeyCode key, bool isDown) { if (isDown ? held.Add(key) : held.Remove(key)) changed.Add(key); }
		internal static void NextFrame() {
			down = new HashSet<KeyCode>(changed.Where(held.Contains));
			released = new HashSet<KeyCode>(changed.Where(k => !held.Contains(k)));
			changed.Clear();
		}
		internal static void Reset() { held.Clear(); changed.Clear(); down.Clear(); released.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }
	}

	public static class PlayerPrefs {
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static string File => Path.Combine(EngineHost.DataPath, "PlayerPrefs.json");
		static Store S {
			get {
				if (store == null) store = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(File), options) : new Store();
				return store;
			}
		}
		internal static void Reload() => store = null;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value; }
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static void DeleteAll() => store = new Store();
		public static void Save() {
			Directory.CreateDirectory(EngineHost.DataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(S, options));
		}
	}

	public static class Resources {
		static readonly string[] Kinds = { ".txt", ".json", ".bytes", ".csv", ".xml", ".png", ".jpg", ".jpeg", ".wav", ".ogg", ".mp3", ".aif", ".aiff" };
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path) {
			var file = Locate(path);
			if (file == null) return null;
			if (cache.TryGetValue(file, out var o)) return o;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".txt": case ".json": case ".bytes": case ".csv": case ".xml": o = new TextAsset(System.IO.File.ReadAllBytes(file)); break;
				case ".png": case ".jpg": case ".jpeg": o = LoadImage(System.IO.File.ReadAllBytes(file)); break;
				case ".wav": o = new AudioClip { length = WavLength(System.IO.File.ReadAllBytes(file)) }; break;
				// Audio other than .wav gets an empty clip with no length in this stub, whereas
				// Unity decodes the file.
				default: o = new AudioClip(); break;
			}
			o.name = name;
			return cache[file] = o;
		}
		static string Locate(string path) {
			var dir = EngineHost.ResourcesPath;
			var parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length - 1; i++) {
				if (!Directory.Exists(dir)) return null;
				dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
				if (dir == null) return null;
			}
			if (parts.Length == 0 || !Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[^1], StringComparison.OrdinalIgnoreCase) && Kinds.Contains(Path.GetExtension(f).ToLowerInvariant()));
		}
		internal static Texture2D LoadImage(byte[] data) { var t = new Texture2D(2, 2); t.LoadImage(data); return t; }
		static float WavLength(byte[] d) {
			if (d.Length < 44 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return 0;
			int byteRate = 0;
			for (int p = 12; p + 8 <= d.Length;) {
				string id = Encoding.ASCII.GetString(d, p, 4); int size = BitConverter.ToInt32(d, p + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(d, p + 16);
				else if (id == "data") return byteRate > 0 ? (float)Math.Min(size, d.Length - p - 8) / byteRate : 0;
				p += 8 + size + (size & 1);
			}
			return 0;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public sealed class WWWForm {
		internal readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		bool Multipart => fields.Any(f => f.file != null);
		internal HttpContent Content() {
			if (!Multipart) return new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.name, Encoding.UTF8.GetString(f.data))));
			var m = new MultipartFormDataContent();
			foreach (var f in fields) {
				var c = new ByteArrayContent(f.data);
				if (f.file == null) m.Add(c, f.name); else { c.Headers.TryAddWithoutValidation("Content-Type", f.mime); m.Add(c, f.name, f.file); }
			}
			return m;
		}
	}

	public sealed class WWW {
		static readonly HttpClient http = new HttpClient();
		volatile bool finished;
		byte[] body;
		public string error { get; private set; }
		public bool isDone => finished;
		public byte[] bytes => body ?? new byte[0];
		public string text => body == null ? "" : Encoding.UTF8.GetString(body).TrimStart('\uFEFF');
		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) {
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) {
				var path = Uri.UnescapeDataString(url.Substring(5).Split('?')[0].TrimStart('/'));
				path = "/" + path;
				if (!System.IO.File.Exists(path) && System.IO.File.Exists(path.Substring(1))) path = path.Substring(1);
				try { body = System.IO.File.ReadAllBytes(path); } catch (Exception e) { error = e.Message; }
				finished = true;
				return;
			}
			Task.Run(async () => {
				try {
					using var r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, form.Content());
					body = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				} catch (Exception e) { error = e.Message; }
				finished = true;
			});
		}
	}

	// Immediate-mode buttons: each OnGUI pass lists the buttons it draws; the one the host clicked answers true in the next pass.
	public static class GUILayout {
		internal static readonly List<string> drawn = new List<string>();
		internal static string clicked;
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static bool Button(string text, params GUILayoutOption[] options) { drawn.Add(text); return text == clicked; }
		public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption();
	}

	public sealed class GUILayoutOption { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape = 27, BackQuote = 96, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323, JoystickButton0 = 330 }
	public enum TouchPhase { Began, Moved, Ended }
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter }
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum TextureWrapMode { Clamp }
	public enum RuntimePlatform { OSXEditor, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, French = 14 }
}

namespace AOT {
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute {
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
