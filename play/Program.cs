using System;
using System.IO;
using UnityEngine;

// The start: does the host's part. It registers the scenes, loads scene 0, runs frames,
// prints what the screen shows and taps what the player types.
public static class Program {

	public static int Main(string[] args) {
		string resources = args.Length > 0 && !args[0].StartsWith("-") ? args[0] : FindResources();
		EngineHost.ResourcesPath = resources;
		EngineHost.DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "gamebook");
		Scenes.Register();
		Application.LoadLevel(0);
		var display = new Display(Console.Out);
		while (!EngineHost.HasQuit) {
			EngineHost.Frames(Display.FramesPerStep);
			display.ShowIfChanged();
			string line = Console.ReadLine();
			if (line == null || line.Trim() == "q") {
				Application.Quit();
				break;
			}
			display.Act(line.Trim());
		}
		return 0;
	}

	// src/Assets/Resources, looked for above the working folder and above the program.
	public static string FindResources() {
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
				string path = Path.Combine(dir.FullName, "src", "Assets", "Resources");
				if (Directory.Exists(path)) {
					return path;
				}
			}
		}
		return Path.Combine("src", "Assets", "Resources");
	}
}
