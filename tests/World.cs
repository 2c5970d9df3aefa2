using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh engine for each test: an empty data folder, the sample book's resources, play's scenes.
public static class World {

	static string lastFresh;

	// An empty world; the data folder is new (the last one is removed) unless one is given, to start play again on the same saves.
	public static string Fresh(string dataPath = null) {
		// Only a new folder removes the last one, so a restart on the same saves keeps them.
		if (dataPath == null && lastFresh != null && Directory.Exists(lastFresh)) {
			Directory.Delete(lastFresh, true);
		}
		lastFresh = dataPath ?? Path.Combine(Path.GetTempPath(), "gamebook-test-" + Guid.NewGuid().ToString("N"));
		dataPath = lastFresh;
		// Reset to the shipped resources each time, so a test that points elsewhere must do so
		// after this.
		EngineHost.ResourcesPath = Program.FindResources();
		EngineHost.DataPath = dataPath;
		Directory.CreateDirectory(EngineHost.DataPath);
		// Args are cleared here; Start sets its own after Fresh.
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

	// Play's scenes in a fresh world with the given command line; hands back the data folder.
	public static string Start(params string[] args) {
		string dataPath = Fresh();
		BuildTimeConfig.args = args;
		Boot();
		return dataPath;
	}

	public static string Screen() {
		// Renders the screen without writing it anywhere.
		return new Display(TextWriter.Null).Render();
	}

	// Taps the numbered object whose line starts with the label, then runs the frames.
	public static void Tap(string label, int frames = 150) {
		var display = new Display(TextWriter.Null);
		string screen = display.Render();
		// The label matches at a line's start after its "[n] " number; the first such line wins.
		Match m = Regex.Match(screen, @"^\[(\d+)\] " + Regex.Escape(label), RegexOptions.Multiline);
		Assert.True(m.Success, label + " is not on the screen:\n" + screen);
		// On-screen numbers start at 1, the tappables list at 0.
		EngineHost.Click(display.Tappables[int.Parse(m.Groups[1].Value) - 1]);
		EngineHost.Frames(frames);
	}

	public static void Read(int section) {
		BBMasterLayout.instance.loadSection(section);
		EngineHost.Frames(150);
	}

	public static T Find<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public static BBCharacter Character {
		get { return BBGameController.instance.character; }
	}
}
