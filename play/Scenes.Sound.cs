/*
 * Builds the sound, font and resolution controllers and the UI camera tree under the scene-control
 * object. It adds the sound hub, the fonts object and the resolution object to the preCloud list,
 * which MainScene later hands to the bootstrapper. Small helpers make each piece. Source makes a
 * child with an AudioSource at volume 0.65 and an optional named clip, and Fader makes a Source
 * whose clip is its own lower-cased name, then adds a looping fader to it. Tappable gives a
 * labelled child a BoxCollider, so the toggles hung from settingsButtons and the options bar can
 * take taps; AddSound reads settingsButtons but does not create it.
 */
using System.Collections.Generic;
using UnityEngine;

// Sound and settings: the sound hub (music faders, narration, effect, click and swoosh sources), the font and
// resolution controllers, the resolution list block; the sound, music and font toggles on the settings panel;
// and, always on screen, the UI camera with the touch effect, the atlas, the paper and shade filling the screen, the page
// frame fitted in it, and the options bar (narration and screen-lock checkboxes, a cheats-only logger) fitted to the
// screen and snapped to its bottom-left corner.
public static partial class Scenes {

	static void AddSound(GameObject control, List<GameObject> preCloud) {
		GameObject hub = Child(control, "SoundFX");
		BBSoundFX fx = hub.AddComponent<BBSoundFX>();
		// Each fader loads the clip named after its lower-cased object name, so "Background" gets
		// the clip "background".
		fx.musicSourceBackground = Fader(hub, "Background");
		fx.musicSourceCombat = Fader(hub, "Combat");
		fx.musicSourceIntro = Fader(hub, "Intro");
		fx.musicSourceResults = Fader(hub, "Results");
		fx.musicSourceOverplay = Fader(hub, "Overplay");
		fx.narratePlayer = Source(hub, "Narration", null);
		// effectPlayers gets two sources, Effects then Effects2, in that order.
		fx.effectPlayers.Add(Source(hub, "Effects", null));
		fx.effectPlayers.Add(Source(hub, "Effects2", null));
		fx.clickPlayer = Source(hub, "Click", "click");
		fx.swooshInPlayer = Source(hub, "SwooshIn", "swooshin");
		fx.swooshOutPlayer = Source(hub, "SwooshOut", "swooshout");
		fx.namedClips = new[] { Clip("bell") };
		fx.punchStingClips = new[] { Clip("punchsting") };
		// The ambience source is not stored on fx; it is reachable only through the BBSoundEffect
		// component on its own child.
		Source(hub, "Ambience", "wind").gameObject.AddComponent<BBSoundEffect>();
		preCloud.Add(hub);

		BBFontController fonts = Child(control, "Fonts").AddComponent<BBFontController>();
		// defaultFont and regularFont hold the same Font object, and each font gets a fresh
		// Material.
		fonts.defaultFont = fonts.regularFont = new Font { name = "Regular", material = new Material() };
		fonts.dyslexicFont = new Font { name = "Dyslexic", material = new Material() };
		preCloud.Add(fonts.gameObject);

		GameObject resolution = Child(control, "Resolution");
		resolution.AddComponent<ResolutionController>().visualRoot = control;
		preCloud.Add(resolution);
		// The resolutions block goes through AddPrefabs rather than into preCloud.
		AddPrefabs(control, BlockPrefab("ShowResolutions").AddComponent<BBShowResolutions>().gameObject);

		BBActionSoundToggle sound = Tappable(settingsButtons, "Sound").AddComponent<BBActionSoundToggle>();
		sound.theText = Text<BBTextMesh>(sound.gameObject);
		sound.soundOnSprite = State(sound.gameObject, "on");
		sound.soundOffSprite = State(sound.gameObject, "off");
		BBActionMusicToggle music = Tappable(settingsButtons, "Music").AddComponent<BBActionMusicToggle>();
		music.theText = Text<BBTextMesh>(music.gameObject);
		music.musicOnSprite = State(music.gameObject, "on");
		music.musicLowSprite = State(music.gameObject, "low");
		music.musicOffSprite = State(music.gameObject, "off");
		// Of the three settings toggles, only the music toggle gets a BBClickSound here.
		music.gameObject.AddComponent<BBClickSound>();
		Tappable(settingsButtons, "Font").AddComponent<BBFontToggler>();

		GameObject ui = Child(control, "UI");
		Camera camera = ui.AddComponent<Camera>();
		// An orthographic size is half the view height, so 384 shows 768 units from top to bottom.
		camera.orthographicSize = 384f;
		BBScreenTouchEffect touch = ui.AddComponent<BBScreenTouchEffect>();
		touch.system = Child(ui, "Sparkle").AddComponent<ParticleSystem>();
		// The sparkle particle object starts deactivated.
		touch.system.gameObject.SetActive(false);
		BBUIAtlasSwitcher atlas = Child(ui, "Atlas").AddComponent<BBUIAtlasSwitcher>();
		atlas.referenceAtlas = atlas.gameObject.AddComponent<UIAtlas>();
		atlas.sdAtlas = EngineHost.Prefab("SD Atlas").AddComponent<UIAtlas>();
		atlas.hdAtlas = EngineHost.Prefab("HD Atlas").AddComponent<UIAtlas>();
		GameObject version = Child(ui, "Version");
		version.AddComponent<UILabel>().text = "Sample book 1.0";
		// The label is placed with the camera made above, so that camera must be created before
		// this line.
		version.AddComponent<BBUILableBottomEdgeOfScreen>().renderingCamera = camera;
		ui.AddComponent<ResolutionAdjustment>();
		Child(ui, "Paper").AddComponent<FillScreenRelative>();
		Child(ui, "Shade").AddComponent<FillScreenStretch>();
		Child(ui, "Frame").AddComponent<FitScreenFEARHack>();

		GameObject options = Child(ui, "Options");
		SnapToEdge snap = options.AddComponent<SnapToEdge>();
		snap.edge = UIWidget.Pivot.BottomLeft;
		// Only the bottom and left padding are set, each 20; top and right keep their defaults.
		snap.edgePadding = new BBBlockPadding { bottom = 20f, left = 20f };
		snap.adjustAtStart = true;
		options.AddComponent<FitScreenRelative>().adjustAtStart = true;
		BBUICheckboxToggle narration = Tappable(options, "Narration").AddComponent<BBUICheckboxToggle>();
		narration.preferenceKey = "BBNarrationOn";
		// The notification server delivers this name as a SendMessage call, so receivers need a
		// method called BBSoundSettingsChanged.
		narration.notification = "BBSoundSettingsChanged";
		narration.gameObject.AddComponent<UICheckbox>();
		Tappable(options, "Lock the screen").AddComponent<UICheckbox>().gameObject.AddComponent<BBUIScreenLock>();
		GameObject cheats = Tappable(options, "Log taps");
		cheats.AddComponent<BBCheatActivator>();
		cheats.AddComponent<UIButtonMessageLogger>();
		// Taps reach the logger object through the message name "doTouchUp".
		cheats.AddComponent<UIButtonMessage>().functionName = "doTouchUp";
	}

	static BBSoundFader Fader(GameObject hub, string name) {
		BBSoundFader fader = Source(hub, name, name.ToLower()).gameObject.AddComponent<BBSoundFader>();
		// fader.audio reads the AudioSource that Source added to the same object just before.
		fader.audio.loop = true;
		fader.lowVolume = 0.2f;
		return fader;
	}

	static AudioSource Source(GameObject hub, string name, string clip) {
		AudioSource source = Child(hub, name).AddComponent<AudioSource>();
		// A null clip name leaves the source with no clip, as the narration and effect sources do.
		source.clip = clip == null ? null : Clip(clip);
		source.volume = 0.65f;
		return source;
	}

	static AudioClip Clip(string name) {
		// The clip carries only a name; no sample data is loaded here.
		return new AudioClip { name = name };
	}

	// One look of a toggle (a sprite in the game; a line of text here).
	static GameObject State(GameObject toggle, string text) {
		GameObject state = Child(toggle, text);
		state.AddComponent<TextMesh>().text = text;
		return state;
	}

	static GameObject Tappable(GameObject parent, string text) {
		GameObject go = Child(parent, text);
		// The collider is what lets taps hit this object; the TextMesh only shows its label.
		go.AddComponent<BoxCollider>();
		go.AddComponent<TextMesh>().text = text;
		return go;
	}
}
