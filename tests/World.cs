using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh engine for each test: an empty data folder, the sample book's resources, play's scenes.
public static class World {

	public static string Resources {
		get {
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent) {
				string path = Path.Combine(dir.FullName, "src", "Assets", "Resources");
				if (Directory.Exists(path)) {
					return path;
				}
			}
			throw new DirectoryNotFoundException("src/Assets/Resources");
		}
	}

	static string lastFresh;

	// An empty world; the data folder is new (the last one is removed) unless one is given, to start play again on the same saves.
	public static string Fresh(string dataPath = null) {
		if (dataPath == null && lastFresh != null && Directory.Exists(lastFresh)) {
			Directory.Delete(lastFresh, true);
		}
		lastFresh = dataPath ?? Path.Combine(Path.GetTempPath(), "gamebook-test-" + Guid.NewGuid().ToString("N"));
		dataPath = lastFresh;
		EngineHost.ResourcesPath = Resources;
		EngineHost.DataPath = dataPath;
		Directory.CreateDirectory(EngineHost.DataPath);
		BuildTimeConfig.args = new string[0];
		EngineHost.Reset();
		return EngineHost.DataPath;
	}

	// Boots play's own scenes, as `dotnet run --project play` does, and runs the given frames.
	public static void Boot(int frames = 300) {
		Scenes.Register();
		Application.LoadLevel(0);
		EngineHost.Frames(frames);
	}

	public static string Screen() {
		return new Display(TextWriter.Null).Render();
	}
}
