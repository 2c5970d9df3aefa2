using System.Collections.Generic;
using UnityEngine;

// The page that reads a section: BBMasterLayout with the scroll area (tapped to go on), the block
// layers and the staging node, and the content prefabs that BBMasterPrefabHandler hands out by name.
public static partial class Scenes {

	static void AddReading(GameObject control, List<GameObject> preCloud) {
		control.AddComponent<IdleWorkQueue>();
		GameObject page = Child(control, "Layout");
		BBMasterLayout layout = page.AddComponent<BBMasterLayout>();
		preCloud.Add(page);
		layout.blockLayout = Child(page, "Blocks").AddComponent<BBContentBlockLayout>();
		GameObject scroll = Child(page, "Page");
		scroll.AddComponent<BoxCollider>();
		layout.scrollControl = scroll.AddComponent<BBScrollControl>();
		layout.scrollControl.dragTarget = layout.blockLayout.transform;
		layout.scrollControl.bottomEdgeControl = layout.blockLayout;
		layout.absoluteForegroundNode = Child(page, "Front").AddComponent<BBSimpleLayout>();
		layout.absoluteBackgroundNode = Child(page, "Back").AddComponent<BBSimpleLayout>();
		layout.stagingNode = Child(page, "Staging");
		layout.contentNodePrefab = EngineHost.Prefab("ContentNode");
		layout.contentNodePrefab.AddComponent<BBContentArea>();
		layout.contentNodePrefab.AddComponent<BBDelayedDestroyer>();
		layout.prefabHandler = page.AddComponent<BBMasterPrefabHandler>();
		layout.prefabHandler.defaultPrefabParent = layout.stagingNode;
		layout.prefabHandler.prefabs = new[] { Block<BBTextBlock>("DefaultText").gameObject, Link<BBTurntoBlock>("DefaultTurnto"), Link<BBOptionBlock>("DefaultOption") };
	}

	static T Block<T>(string name) where T : BBTextBlock {
		GameObject go = EngineHost.Prefab(name);
		T block = go.AddComponent<T>();
		go.AddComponent<BBContentBlockMover>();
		GameObject text = Child(go, "Text");
		text.AddComponent<MeshRenderer>();
		text.AddComponent<TextMesh>();
		block.label = text.AddComponent<BBTextMeshWordWrap>();
		block.sprite = Child(go, "Border").AddComponent<UISprite>();
		block.quad = Child(go, "Quad");
		block.quad.AddComponent<MeshRenderer>();
		block.quad.AddComponent<BBGradientQuad>();
		return block;
	}

	// A choice: a text block that takes a tap.
	static GameObject Link<T>(string name) where T : BBTurntoBlock {
		T link = Block<T>(name);
		link.gameObject.AddComponent<BoxCollider>();
		link.gamepadSprite = Child(link.gameObject, "Selected");
		link.gamepadSprite.AddComponent<TextMesh>().text = "(A)";
		return link.gameObject;
	}
}
