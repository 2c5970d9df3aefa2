/*
 * Builds the fixed panels under control: the blackout, the main popup (queued in preCloud), the
 * settings panel whose Buttons child becomes the shared settingsButtons, the section data panel,
 * the menu button and its note, and, through AddSettingsPanels, About and Help. Mover, Text and
 * Label are helpers the other files also call. Anything adding buttons to settingsButtons must run
 * after AddPanels.
 */
using System.Collections.Generic;
using UnityEngine;

// Panels: the blackout, the main popup (text, two buttons, two hidden inputs) and the menu button (and its hint note, with a pad
// glyph) that moves the settings panel in; its "Buttons" slide in with it and are where other areas put theirs (settingsButtons),
// with a hint shown only in gamepad mode and one only in touch mode.
public static partial class Scenes {

	/// <summary>
	/// Set by AddPanels to the settings panel's Buttons child and null until then; the Facebook,
	/// map and settings-panel code add their buttons to it.
	/// </summary>
	static GameObject settingsButtons;

	static void AddPanels(GameObject control, List<GameObject> preCloud) {
		GameObject blackout = Child(control, "BlackoutPanel");
		UISprite dim = Child(blackout, "Blackout").AddComponent<UISprite>();
		// Starts fully transparent and inactive; the collider lets it catch taps once shown.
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
		// Exactly two popup buttons, Button0 and Button1, each with a collider for taps and its
		// own text mesh.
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
		// When the settings panel moves, the notifier sends slideIn or slideOut to the buttons,
		// whose slider starts 400 to the right, so the buttons slide as well.
		BBPanelMoveNotifier notifier = settings.AddComponent<BBPanelMoveNotifier>();
		notifier.target = settingsButtons;
		notifier.moveInMessage = "slideIn";
		notifier.moveOutMessage = "slideOut";
		BBPanelSlider slider = settingsButtons.AddComponent<BBPanelSlider>();
		slider.startPosition = new Vector3(400f, 0f, 0f);
		settingsButtons.AddComponent<BBUIPanelCrusher>();
		GameObject close = Label(settingsButtons, "Close", "Close");
		// Close both moves the settings panel out and sends a notification other code can listen
		// for.
		close.AddComponent<BBActionClosePanelWithDelay>().targetPanel = settings.GetComponent<BBPanelMover>();
		close.AddComponent<BBActionSendNotification>().notification = "BBCloseSettingsNotification";

		// Each call adds its own GamepadActivator to settingsButtons, controlling one new labelled
		// child: true makes it active in gamepad mode, false in touch mode.
		void Hint(string name, string text, bool withGamepad) {
			GamepadActivator activator = settingsButtons.AddComponent<GamepadActivator>();
			activator.activeWithGamepad = withGamepad;
			activator.activateList = new List<GameObject> { Child(settingsButtons, name) };
			activator.activateList[0].AddComponent<UILabel>().text = text;
		}
		Hint("PadHint", "A picks a choice, B goes back", true);
		Hint("TouchHint", "Tap a choice to pick it", false);
		Label(settingsButtons, "CheckForBook", "Check for a new book").AddComponent<BBActionCheckForNewMM>();
		GameObject data = Child(control, "SectionDataPanel");
		Mover(data, BBTransitionType.fromRight, new Vector3(2000f, 0f, 0f));
		// The section data panel shows its text through a BBJSONDisplayController label; the
		// settings buttons open it, and its own button closes it.
		data.AddComponent<BBJSONDisplayController>().label = Text<BBTextMesh>(data);
		Label(data, "Close", "Close the section data").AddComponent<BBActionClosePanelWithDelay>().targetPanel = data.GetComponent<BBPanelMover>();
		Label(settingsButtons, "SectionData", "Section data").AddComponent<BBActionOpenPanelWithDelay>().targetObject = data;

		GameObject menu = Label(control, "MenuButton", "Menu");
		menu.AddComponent<BBActionOpenPanelWithDelay>().targetObject = settings;
		UISprite back = Child(menu, "Background").AddComponent<UISprite>();
		back.color = new Color(0.2f, 0.3f, 0.5f);
		// BBActionDarken gets the background as its widget; the offset moves the button 4 units
		// down over 0.1 seconds.
		menu.AddComponent<BBActionDarken>().theWidget = back;
		BBUIButtonOffset nudge = menu.AddComponent<BBUIButtonOffset>();
		nudge.movement = new Vector3(0f, -4f, 0f);
		nudge.time = 0.1f;

		GameObject note = Child(control, "MenuNote");
		BBToggleNote toggle = note.AddComponent<BBToggleNote>();
		toggle.theMesh = note.AddComponent<TextMesh>();
		toggle.theMesh.text = "Tap Menu for the settings";
		toggle.gamepadSprite = Child(note, "Button").AddComponent<UISprite>();
		toggle.gamepadSprite.gameObject.AddComponent<GamepadSpriteImage>();
		settings.AddComponent<FadeSpriteOnOpen>().spriteToFade = note;

		// Called last, after settingsButtons is set, since it adds the About and Help buttons to
		// it.
		AddSettingsPanels(control, settings.GetComponent<BBPanelMover>());
	}

	// About pops a panel (its icon pops after it; its credits slide in), closed with the settings; Help swaps the
	// settings for a help page that fades in and retracts itself.
	static void AddSettingsPanels(GameObject control, BBPanelMover settings) {
		Child(control, "Popper").AddComponent<BBPopupper>();
		GameObject about = Child(control, "AboutPanel");
		about.AddComponent<BBUIPanelCrusher>();
		Child(about, "Label").AddComponent<UILabel>().text = "The Sample book: a gamebook by the river.";
		GameObject button = Label(settingsButtons, "About", "About");
		button.AddComponent<BBPopupPanelAction>().panelToPop = about;
		button.AddComponent<BBActionWiggle>();
		BBIconPopper icon = button.AddComponent<BBIconPopper>();
		icon.popItem = Child(about, "Icon").AddComponent<UISprite>().gameObject;
		icon.startHidden = true;
		// The icon starts hidden and pops 0.15 seconds after the panel, taking 0.3 seconds.
		icon.popDelay = 0.15f;
		icon.popTime = 0.3f;
		GameObject credits = Child(about, "Credits");
		credits.transform.localPosition = new Vector3(-600f, 0f, 0f);
		Child(credits, "Label").AddComponent<UILabel>().text = "Words and pictures: the Sample team.";
		BBSlideInPanelAction slide = Label(about, "CreditsButton", "Credits").AddComponent<BBSlideInPanelAction>();
		slide.panelToPop = credits;
		slide.slideOutDistance = new Vector3(600f, 0f, 0f);

		GameObject help = Child(control, "HelpPanel");
		Mover(help, BBTransitionType.fromTop, new Vector3(0f, 2000f, 0f));
		help.GetComponent<BBPanelMover>().handleBlackout = false;
		help.AddComponent<BBPanelRetractor>();
		BBPanelPrefabulator page = help.AddComponent<BBPanelPrefabulator>();
		page.prefabParent = help;
		page.prefab = EngineHost.Prefab("HelpPage");
		// The tip is built on the HelpPage prefab itself, and the fader is given that same label.
		UILabel tip = Child(page.prefab, "Label").AddComponent<UILabel>();
		tip.text = "Type a number to tap it; the Menu holds the settings.";
		page.prefab.AddComponent<BBWidgetFader>().widgetsToFade = new UIWidget[] { tip };
		BBButtonActionPanelSwap swap = Label(settingsButtons, "Help", "Help").AddComponent<BBButtonActionPanelSwap>();
		swap.panelToMoveOut = settings;
		swap.panelToMoveIn = help.GetComponent<BBPanelMover>();
	}

	// A panel that moves in and out, its children shown only while it is in.
	static void Mover(GameObject panel, BBTransitionType transition, Vector3 parkingSpot) {
		BBPanelMover mover = panel.AddComponent<BBPanelMover>();
		mover.transitionType = transition;
		mover.parkingSpot = parkingSpot;
		// Taps do not move the panel out, and the activator is set to act on all of its children.
		mover.moveOutOnClick = false;
		panel.AddComponent<BBPanelMoveActivator>().allChildren = true;
	}

	/// <summary>
	/// Adds a child named "Label" with a renderer, a T and a TextMesh, links the TextMesh as T's
	/// theMesh and returns T.
	/// </summary>
	static T Text<T>(GameObject parent) where T : BBTextMesh {
		GameObject go = Child(parent, "Label");
		go.AddComponent<MeshRenderer>();
		T text = go.AddComponent<T>();
		text.theMesh = go.AddComponent<TextMesh>();
		return text;
	}

	/// <summary>
	/// Returns the button, not its label: a child with a collider for taps and a "Label" child
	/// whose UILabel shows text.
	/// </summary>
	static GameObject Label(GameObject parent, string name, string text) {
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		Child(button, "Label").AddComponent<UILabel>().text = text;
		return button;
	}
}
