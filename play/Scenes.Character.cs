/*
 * Adds the character's controls to the control object, the Hud child and the settings panel. The
 * settings panel is found as the parent of settingsButtons; the jump buttons and the section-start
 * button move that panel out. The lantern appears three ways: a line in the settings, a Hud line
 * with +1 and -1 pickup buttons, and the gameID all of them share. The checkpoint and shortcut
 * list blocks and their option blocks go through AddPrefabs.
 */
using System.Collections.Generic;
using UnityEngine;

// The character's part: the back button (asks first) and the toggles of the back, menu and sound buttons; in the
// settings panel the checkpoint and shortcut lists, section start, restart, factory reset, the carried items and the
// Hamlometer; the inventory line (its +/- cheat buttons with `-cheats`); the list and "are you sure" blocks of the book.
public static partial class Scenes {

	static void AddCharacter(GameObject control) {
		// Cheats are on only when the flag's value is exactly "YES".
		control.GetComponent<BBConfigManager>().cheatsOn = BuildTimeConfig.stringWithFlag("-cheats") == "YES";
		GameObject hud = Child(control, "Hud");
		GameObject back = Label(hud, "Back", "Back");
		back.AddComponent<BBGoBack>();
		hud.AddComponent<BBBackButtonToggle>().targetList = new List<GameObject> { back };
		// ChildNamed looks only at direct children, so MenuButton must sit directly under control
		// or the target is null.
		hud.AddComponent<BBMenuButtonToggle>().target = ChildNamed(control, "MenuButton");
		// The Sound button must already exist directly under settingsButtons.
		hud.AddComponent<BBSoundButtonToggle>().target = ChildNamed(settingsButtons, "Sound");

		BBPanelMover settings = settingsButtons.transform.parent.GetComponent<BBPanelMover>();
		// Each jump goes to section 25 or 27, remembers where to jump back to, and moves the
		// settings panel out.
		JumpButton(settings, "Checkpoints", 25);
		JumpButton(settings, "Shortcuts", 27);
		GameObject start = Label(settingsButtons, "SectionStart", "Section start");
		start.AddComponent<BBActionGoBack>().actionType = GoBackType.RESTART_SECTION;
		// Restarts the section and closes the settings panel.
		start.AddComponent<BBActionClosePanelWithDelay>().targetPanel = settings;
		Label(settingsButtons, "Restart", "Restart the book").AddComponent<BBActionRestartBook>();
		Label(settingsButtons, "FactoryReset", "Factory reset").AddComponent<BBActionFactoryReset>();
		GameObject carried = Child(settingsButtons, "CarriedLantern");
		carried.AddComponent<UILabel>().text = "You carry a lantern";
		carried.AddComponent<BBUIInventoryItemActivator>().gameID = "lantern";
		TBonTBHamlometer meter = settings.gameObject.AddComponent<TBonTBHamlometer>();
		meter.metricLights = new List<TweenAlpha>();
		GameObject lights = Child(settings.gameObject, "Hamlometer");
		// Seven lights, Light0 to Light6, each faded by its own TweenAlpha.
		for (int i = 0; i < 7; i++) {
			GameObject light = Child(lights, "Light" + i);
			light.AddComponent<UISprite>();
			meter.metricLights.Add(light.AddComponent<TweenAlpha>());
		}

		BBInventoryGameobjectToggle item = Child(hud, "Lantern").AddComponent<BBInventoryGameobjectToggle>();
		item.gameID = "lantern";
		// The Line child is what the Hud toggle shows or hides for the lantern.
		item.target = Child(item.gameObject, "Line");
		BBInventoryItemDisplay line = item.target.AddComponent<BBInventoryItemDisplay>();
		line.gameID = "lantern";
		GameObject name = Child(item.target, "Name");
		name.AddComponent<UILabel>().text = "Lantern";
		line.label = name.AddComponent<BBUILabelContent>();
		// The plus button picks up one lantern and the minus button a quantity of -1.
		line.plusButton = CheatButton(item.target, "+", 1);
		line.minusButton = CheatButton(item.target, "-", -1);

		AddPrefabs(control,
			EngineHost.Prefab("showCheckpoints").AddComponent<BBShowCheckpoints>().gameObject,
			EngineHost.Prefab("showShortcuts").AddComponent<BBShowShortcuts>().gameObject,
			Link<BBOptionBlock>("LoadCheckpoint").AddComponent<BBLoadCheckpoint>().gameObject,
			Link<BBOptionBlock>("LoadShortcut").AddComponent<BBLoadShortcut>().gameObject);
	}

	static GameObject ChildNamed(GameObject parent, string name) {
		// Returns the first direct child with the name, or null if there is none; deeper
		// descendants aren't searched.
		foreach (Transform t in parent.transform) {
			if (t.name == name) {
				return t.gameObject;
			}
		}
		return null;
	}

	static BBActionPickupItem CheatButton(GameObject line, string sign, int qty) {
		BBActionPickupItem button = Label(line, sign, sign).AddComponent<BBActionPickupItem>();
		button.gameID = "lantern";
		button.qty = qty;
		return button;
	}

	static void JumpButton(BBPanelMover settings, string name, int section) {
		// The button sits on settingsButtons and is labelled with its name, while settings is only
		// the panel it moves out.
		BBActionJumpTo jump = Label(settingsButtons, name, name).AddComponent<BBActionJumpTo>();
		jump.jumpSection = section;
		jump.rememberJumpback = true;
		jump.panelToMoveOut = settings;
	}
}
