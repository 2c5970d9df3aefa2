/*
 * Builds the scene's atmosphere and map. It gives the game controller its rain system and
 * registers the sparkle particle prefab. It sets up the backdrop, whose sky sprite, ground
 * material and sun switch per mood string, and adds the fireworks, confetti and logo-spin effects.
 * It then hangs the checkpoint map panel, with a Map button, in the settings buttons. Quad and
 * Effect create gradient quads and particle-system children, and Map builds the inactive map that
 * MapPanel receives as its prefab. A BBGameController under control and the settingsButtons set by
 * AddPanels must exist before this runs.
 */
using System.Collections.Generic;
using UnityEngine;

// The backdrop with the mood-swapped sky, ground and sun; the rain; the fireworks, confetti and logo spin;
// the particle effects; and the checkpoint map panel, opened by the Map button of the settings panel, with a marker per sample checkpoint.
public static partial class Scenes {

	static void AddMood(GameObject control) {
		// Takes the first BBGameController under control, inactive ones included; with none, the
		// [0] index throws.
		control.GetComponentsInChildren<BBGameController>(true)[0].rain = Child(control, "Rain").AddComponent<ParticleSystem>();
		GameObject sparkle = EngineHost.Prefab("Sparkle");
		sparkle.AddComponent<ParticleSystem>();
		Child(control, "ParticleController").AddComponent<BBParticleController>().particleSystems = new[] { sparkle };

		GameObject backdrop = Root("Backdrop");
		BBBackdropControl backdropControl = backdrop.AddComponent<BBBackdropControl>();
		backdropControl.backdropGradient = Quad(backdrop, "Gradient");
		backdropControl.backdropOverrideGradient = Quad(backdrop, "Override");
		backdropControl.backdrops = new Texture[] { new Texture2D(1, 1) { name = "sky" }, new Texture2D(1, 1) { name = "night" } };
		GameObject sky = Child(backdrop, "Sky");
		sky.AddComponent<UISprite>().spriteName = "sunnySky";
		// Each entry maps a mood string to a sprite name; the default entry repeats the sprite set
		// just above, and "storm" swaps it.
		sky.AddComponent<BBMoodChangeUISprite>().moodData = new List<MoodUIData> { new MoodUIData { moodString = "default", spriteString = "sunnySky" }, new MoodUIData { moodString = "storm", spriteString = "stormSky" } };
		GameObject ground = Child(backdrop, "Ground");
		ground.AddComponent<MeshRenderer>().material = new Material { name = "grass" };
		// The default entry uses the material just given to the ground; "storm" pairs with a new
		// material named "mud".
		ground.AddComponent<BBMoodChangeMaterial>().moodData = new List<MoodMaterialData> { new MoodMaterialData { moodString = "default", moodMat = ground.renderer.material }, new MoodMaterialData { moodString = "storm", moodMat = new Material { name = "mud" } } };
		BBMoodActivater sun = backdrop.AddComponent<BBMoodActivater>();
		sun.targetList = new List<GameObject> { Child(backdrop, "Sun") };
		// The one entry ties mood "storm" to isActive false for the sun.
		sun.moodActiveData = new List<MoodActive> { new MoodActive { moodString = "storm", isActive = false } };

		GameObject effects = Root("Effects");
		Effect<Fireworks>(effects, "Fireworks", 2);
		Effect<ConfettiPoppers>(effects, "ConfettiPoppers", 1);
		Effect<ConfettiSheet>(effects, "ConfettiSheet", 1);
		LogoSpinTransition spin = Child(effects, "LogoSpin").AddComponent<LogoSpinTransition>();
		spin.maxScale = 2f;
		spin.time = 0.5f;
		spin.spinny = Child(spin.gameObject, "Logo");
		spin.backdrop = Child(effects, "LogoBackdrop");
		spin.logoCamera = Child(effects, "LogoCamera").AddComponent<Camera>();
		spin.logoCamera.enabled = false;

		GameObject panel = Child(control, "MapPanel");
		Mover(panel, BBTransitionType.fromBottom, new Vector3(0f, -2000f, 0f));
		BBPanelMover mover = panel.GetComponent<BBPanelMover>();
		Label(panel, "CloseMap", "Close the map").AddComponent<BBActionClosePanelWithDelay>().targetPanel = mover;
		panel.AddComponent<MapPanel>().mapPrefab = Map(control, mover, "Mill gate", "Cellar", "Weather tower", "Harbour");
		GameObject button = Label(settingsButtons, "MapButton", "Map");
		button.AddComponent<BBActionOpenPanelWithDelay>().targetObject = panel;
		BBEffectPlayer effect = button.AddComponent<BBEffectPlayer>();
		effect.effectCenter = button.transform;
		effect.effectName = "sparkle";
	}

	static BBGradientQuad Quad(GameObject parent, string name) {
		GameObject go = Child(parent, name);
		go.AddComponent<MeshRenderer>().material = new Material();
		return go.AddComponent<BBGradientQuad>();
	}

	/// <summary>
	/// Creates count particle systems as children named name plus index (Fireworks0 and Fireworks1
	/// for the count of 2 above) and hands the array to T's fireworks field; the constraint lets
	/// the confetti types share that field through Fireworks.
	/// </summary>
	static void Effect<T>(GameObject parent, string name, int count) where T : Fireworks {
		GameObject go = Child(parent, name);
		var systems = new ParticleSystem[count];
		for (int i = 0; i < count; i++) {
			systems[i] = Child(go, name + i).AddComponent<ParticleSystem>();
		}
		go.AddComponent<T>().fireworks = systems;
	}

	// The map, kept asleep in the controls: scale, a theme with its camera, the pan holding the texture with its
	// corners, the markers (one per checkpoint, 200 apart; a tap also closes the panel), the home marker and "you are here".
	static GameObject Map(GameObject control, BBPanelMover panel, params string[] checkpoints) {
		GameObject map = Child(control, "Map");
		// Set inactive right away, so the object and its children stay asleep under control.
		map.SetActive(false);
		map.AddComponent<BBMapScale>();
		GameObject theme = Child(map, "Theme");
		theme.AddComponent<Camera>().orthographicSize = 240f;
		GameObject pan = Child(theme, "Pan");
		BBMapPan mapPan = pan.AddComponent<BBMapPan>();
		mapPan.scaleObject = map;
		mapPan.textureObj = Child(pan, "Texture");
		// The texture is 1200 by 600, and the two corner objects sit at half of that, (-600, 300)
		// and (600, -300), marking its edges for the pan.
		mapPan.textureObj.transform.localScale = new Vector3(1200f, 600f, 1f);
		mapPan.upperLeft = Child(pan, "UpperLeft");
		mapPan.upperLeft.transform.localPosition = new Vector3(-600f, 300f, 0f);
		mapPan.lowerRight = Child(pan, "LowerRight");
		mapPan.lowerRight.transform.localPosition = new Vector3(600f, -300f, 0f);
		GameObject markers = Child(pan, "Markers");
		markers.AddComponent<CheckpointLabelToggle>().scaleThing = map;
		YouAreHereMarker here = Child(pan, "YouAreHere").AddComponent<YouAreHereMarker>();
		here.homeMarker = Child(pan, "Home").AddComponent<CheckpointMarker>();
		here.homeMarker.marker = Child(here.homeMarker.gameObject, "Marker");
		here.homeMarker.marker.AddComponent<UISprite>();
		// Sized to the checkpoint list; the home marker is kept apart and not included.
		here.allMarkers = new CheckpointMarker[checkpoints.Length];
		for (int i = 0; i < checkpoints.Length; i++) {
			GameObject go = Child(markers, "CP: " + checkpoints[i]);
			// Markers step 200 along x from 200, so the four sample checkpoints land at 200, 400,
			// 600 and 800.
			go.transform.localPosition = new Vector3(200f * (i + 1), 0f, 0f);
			go.AddComponent<BoxCollider>();
			// The collider lets the marker take taps, and each tap closes the map panel passed in.
			go.AddComponent<BBActionClosePanelWithDelay>().targetPanel = panel;
			CheckpointMarker marker = here.allMarkers[i] = go.AddComponent<CheckpointMarker>();
			marker.checkpointName = checkpoints[i];
			marker.marker = Child(go, "Marker");
			marker.marker.AddComponent<UISprite>();
			marker.labelBack = Child(go, "LabelBack");
			GameObject label = Child(go, "Label");
			label.AddComponent<MeshRenderer>();
			label.AddComponent<TextMesh>().text = checkpoints[i];
			marker.label = label.AddComponent<BBTextMesh>();
			marker.label.autoSetFont = false;
		}
		return map;
	}
}
