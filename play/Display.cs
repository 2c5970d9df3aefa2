/*
 * Turns the live scene into numbered text, and numbered input into taps. Render walks
 * EngineHost.Objects: each active object with an enabled collider becomes a numbered entry
 * labelled by the text beneath it, other text is printed as plain lines, and the OnGUI buttons are
 * numbered after the colliders. Act reads the Tappables and buttons lists that the last Render
 * filled, so Render (through ShowIfChanged) must run before Act for the numbers to match.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// What the screen shows: the text of the active, not fully transparent TextMesh and UILabel components, with the
// objects that take a tap (an enabled collider, or a button an OnGUI pass drew) numbered. A typed number taps it.
public class Display {

	/// <summary>
	/// Program.Main runs this many frames between screens.
	/// </summary>
	public const int FramesPerStep = 150;

	readonly TextWriter output;
	/// <summary>
	/// Starts empty, so the first screen that has any text is printed.
	/// </summary>
	string lastScreen = "";
	public List<GameObject> Tappables = new List<GameObject>();
	List<string> buttons = new List<string>();

	public Display(TextWriter output) {
		this.output = output;
	}

	public string Render() {
		Tappables.Clear();
		var text = new StringBuilder();
		var shown = new HashSet<GameObject>();
		foreach (GameObject go in EngineHost.Objects) {
			if (!go.activeInHierarchy || shown.Contains(go)) {
				continue;
			}
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && collider.enabled) {
				// Collect marks every object it visits as shown, so later objects in the walk
				// aren't printed a second time. A collider with no text beneath it is labelled by
				// its object name.
				string label = string.Join(" ", TextsUnder(go, shown));
				Tappables.Add(go);
				text.AppendLine("[" + Tappables.Count + "] " + (label.Length > 0 ? label : go.name));
				continue;
			}
			string own = TextOf(go);
			if (!string.IsNullOrEmpty(own)) {
				shown.Add(go);
				text.AppendLine(own);
			}
		}
		// A copy, so Act still matches the numbers of this screen after EngineHost changes its
		// list.
		buttons = new List<string>(EngineHost.GUIButtons);
		for (int i = 0; i < buttons.Count; i++) {
			text.AppendLine("[" + (Tappables.Count + i + 1) + "] " + buttons[i]);
		}
		return text.ToString();
	}

	public void ShowIfChanged() {
		string screen = Render();
		if (screen != lastScreen) {
			lastScreen = screen;
			output.WriteLine("----");
			output.Write(screen);
		}
	}

	// A number taps that object; anything else is handed to the extra input handlers.
	public void Act(string line) {
		int n;
		// With 3 tappables and 2 GUI buttons, "4" taps buttons[0] and "5" taps buttons[1]. A
		// failed parse leaves n at 0, which is in neither range, so the line goes to
		// Gamepad.Press.
		if (int.TryParse(line, out n) && n >= 1 && n <= Tappables.Count) {
			EngineHost.Click(Tappables[n - 1]);
		} else if (n > Tappables.Count && n <= Tappables.Count + buttons.Count) {
			EngineHost.ClickGUI(buttons[n - Tappables.Count - 1]);
		} else {
			Gamepad.Press(line);
		}
	}

	static IEnumerable<string> TextsUnder(GameObject root, HashSet<GameObject> shown) {
		var found = new List<string>();
		Collect(root.transform, found, shown);
		return found;
	}

	static void Collect(Transform t, List<string> found, HashSet<GameObject> shown) {
		if (!t.gameObject.activeInHierarchy) {
			return;
		}
		shown.Add(t.gameObject);
		string own = TextOf(t.gameObject);
		if (!string.IsNullOrEmpty(own)) {
			found.Add(own);
		}
		foreach (Transform child in t) {
			Collider inner = child.GetComponent<Collider>();
			// A child with its own enabled collider is skipped, so it stays a separate numbered
			// entry.
			if (inner == null || !inner.enabled) {
				Collect(child, found, shown);
			}
		}
	}

	static string TextOf(GameObject go) {
		TextMesh mesh = go.GetComponent<TextMesh>();
		UILabel label = go.GetComponent<UILabel>();
		// A TextMesh wins over a UILabel even when it is transparent, and its enabled flag isn't
		// checked; only the UILabel has to be enabled.
		string text = mesh != null ? (mesh.color.a > 0f ? mesh.text : null) : (label != null && label.enabled && label.color.a > 0f ? label.text : null);
		return string.IsNullOrEmpty(text) ? null : text.Trim();
	}
}
