using System.Collections.Generic;
using UnityEngine;

// The scenes as the scene files would hold them: "boot" (scene 0) loads "mainScene", whose
// BBControllerCreator makes _SCENE_CONTROL from its prefab. Each area adds its objects in its own file.
public static partial class Scenes {

	static List<GameObject> roots = new List<GameObject>();

	public static void Register() {
		EngineHost.RegisterScene("boot", Boot);
		EngineHost.RegisterScene("mainScene", MainScene);
	}

	static void Boot() {
		GameObject loader = Root("Loader");
		loader.AddComponent<LoadScene>().levelName = "mainScene";
		Wake();
	}

	static void MainScene() {
		GameObject control = EngineHost.Prefab("_SCENE_CONTROL");
		control.AddComponent<BBConfigManager>();
		control.AddComponent<BBNotificationServer>();
		BBAnimationHelper curves = control.AddComponent<BBAnimationHelper>();
		curves.linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
		curves.easeIn = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 2, 2));
		curves.easeOut = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0));
		curves.easeInEaseOut = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 0, 0));
		curves.overshoot = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(0.7f, 1.1f, 0, 0), new Keyframe(1, 1, 0, 0));
		curves.massiveOvershoot = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(0.6f, 1.4f, 0, 0), new Keyframe(1, 1, 0, 0));
		curves.ring = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(0.25f, 1, 0, 0), new Keyframe(0.5f, -0.6f, 0, 0), new Keyframe(0.75f, 0.3f, 0, 0), new Keyframe(1, 0, 0, 0));
		BBBootstrapper bootstrapper = control.AddComponent<BBBootstrapper>();
		bootstrapper.buildTimeConfig = EngineHost.Prefab("BuildTimeConfig");
		bootstrapper.buildTimeConfig.AddComponent<BuildTimeConfig>();
		var preCloud = new List<GameObject>();
		var postCloud = new List<GameObject>();
		// Each area adds its controllers here, from its own file (Scenes.<Area>.cs).
		AddInput(control, preCloud);
		AddCloud(control, preCloud, postCloud);
		AddReading(control, preCloud);
		AddPanels(control, preCloud);
		AddSound(control, preCloud);
		AddCursor(ChildNamed(control, "UI"));
		AddCharacter(control);
		AddCombat(control);
		AddAchievements(control, preCloud);
		AddAvatar(control, preCloud);
		AddCards(control);
		AddFacebook(control, postCloud);
		bootstrapper.preCloudObjects = preCloud.ToArray();
		bootstrapper.postCloudObjects = postCloud.ToArray();

		GameObject creator = Root("ControllerCreator");
		creator.AddComponent<BBControllerCreator>().sceneControlPrefab = control;
		// Each area adds its scene objects here, from its own file.
		AddMood(control);
		Wake();
	}

	public static GameObject Child(GameObject parent, string name) {
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// A root object stays asleep until the whole scene is built, as a loaded scene's objects do.
	public static GameObject Root(string name) {
		var go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	static void Wake() {
		var waking = new List<GameObject>(roots);
		roots.Clear();
		foreach (GameObject go in waking) {
			go.SetActive(true);
		}
	}
}
