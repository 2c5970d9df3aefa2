using System.Collections.Generic;
using UnityEngine;

// Panels: the blackout, the main popup (text, two buttons, two hidden inputs) and the menu button that moves the
// settings panel in; its "Buttons" slide in with it and are where other areas put theirs (settingsButtons).
public static partial class Scenes {

	static GameObject settingsButtons;

	static void AddPanels(GameObject control, List<GameObject> preCloud) {
		GameObject blackout = Child(control, "BlackoutPanel");
		UISprite dim = Child(blackout, "Blackout").AddComponent<UISprite>();
		dim.color = new Color(0f, 0f, 0f, 0f);
		dim.gameObject.AddComponent<BoxCollider>();
		dim.gameObject.SetActive(false);
		blackout.AddComponent<BBBlackoutPanel>().blackoutSprite = dim;

		GameObject popup = Child(control, "MainPopupPanel");
		BBPopupPanel panel = popup.AddComponent<BBPopupPanel>();
		Mover(popup, BBTransitionType.pop, new Vector3(-10000f, 0f, 0f));
		panel.textParent = Child(popup, "Text");
		panel.textArea = Text<BBTextMeshWordWrap>(panel.textParent);
		panel.textArea.wrapWidth = 400f;
		panel.buttonParent = Child(popup, "Buttons");
		panel.buttons = new BBPopupButton[2];
		for (int i = 0; i < 2; i++) {
			GameObject button = Child(panel.buttonParent, "Button" + i);
			button.AddComponent<BoxCollider>();
			panel.buttons[i] = button.AddComponent<BBPopupButton>();
			panel.buttons[i].textArea = Text<BBTextMesh>(button);
		}
		GameObject inputs = Child(popup, "Inputs");
		panel.inputFields = new[] { Child(inputs, "Input0").AddComponent<UIInput>(), Child(inputs, "Input1").AddComponent<UIInput>() };
		foreach (UIInput input in panel.inputFields) {
			input.label = Child(input.gameObject, "Label").AddComponent<UILabel>();
		}
		preCloud.Add(popup);

		GameObject settings = Child(control, "SettingsPanel");
		Mover(settings, BBTransitionType.fromRight, new Vector3(2000f, 0f, 0f));
		settingsButtons = Child(settings, "Buttons");
		BBPanelMoveNotifier notifier = settings.AddComponent<BBPanelMoveNotifier>();
		notifier.target = settingsButtons;
		notifier.moveInMessage = "slideIn";
		notifier.moveOutMessage = "slideOut";
		BBPanelSlider slider = settingsButtons.AddComponent<BBPanelSlider>();
		slider.startPosition = new Vector3(400f, 0f, 0f);
		settingsButtons.AddComponent<BBUIPanelCrusher>();
		Label(settingsButtons, "Close", "Close").AddComponent<BBActionClosePanelWithDelay>().targetPanel = settings.GetComponent<BBPanelMover>();

		Label(settingsButtons, "CheckForBook", "Check for a new book").AddComponent<BBActionCheckForNewMM>();
		GameObject data = Child(control, "SectionDataPanel");
		Mover(data, BBTransitionType.fromRight, new Vector3(2000f, 0f, 0f));
		data.AddComponent<BBJSONDisplayController>().label = Text<BBTextMesh>(data);
		Label(data, "Close", "Close the section data").AddComponent<BBActionClosePanelWithDelay>().targetPanel = data.GetComponent<BBPanelMover>();
		Label(settingsButtons, "SectionData", "Section data").AddComponent<BBActionOpenPanelWithDelay>().targetObject = data;

		GameObject menu = Label(control, "MenuButton", "Menu");
		menu.AddComponent<BBActionOpenPanelWithDelay>().targetObject = settings;
	}

	// A panel that moves in and out, its children shown only while it is in.
	static void Mover(GameObject panel, BBTransitionType transition, Vector3 parkingSpot) {
		BBPanelMover mover = panel.AddComponent<BBPanelMover>();
		mover.transitionType = transition;
		mover.parkingSpot = parkingSpot;
		mover.moveOutOnClick = false;
		panel.AddComponent<BBPanelMoveActivator>().allChildren = true;
	}

	static T Text<T>(GameObject parent) where T : BBTextMesh {
		GameObject go = Child(parent, "Label");
		go.AddComponent<MeshRenderer>();
		T text = go.AddComponent<T>();
		text.theMesh = go.AddComponent<TextMesh>();
		return text;
	}

	static GameObject Label(GameObject parent, string name, string text) {
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		Child(button, "Label").AddComponent<UILabel>().text = text;
		return button;
	}
}
