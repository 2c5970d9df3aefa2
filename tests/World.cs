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

	// An empty world; the data folder is new unless one is given (to start play again on the same saves).
	public static string Fresh(string dataPath = null) {
		EngineHost.ResourcesPath = Resources;
		EngineHost.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "gamebook-test-" + Guid.NewGuid().ToString("N"));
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
