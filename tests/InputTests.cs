using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;

public class InputTests {

	class Heard : MonoBehaviour {
		public List<string> names = new List<string>();
		void BBGamepadControllerDidRegisterMenuOpen() { names.Add("menu open"); }
		void BBShowLoadingPanel() { names.Add("gear"); }
		void BBEscButtonPressed() { names.Add("esc"); }
		void BBMenuButtonPressed() { names.Add("menu"); }
		void BBBackquoteButtonPressed() { names.Add("backquote"); }
		void BBTurntoWasPressed() { names.Add("turn"); }
		void OnClick() { names.Add("click"); }
	}

	static Heard Listen(params string[] notifications) {
		Heard heard = new GameObject("Heard").AddComponent<Heard>();
		foreach (string name in notifications) {
			BBNotificationServer.instance.addObserver(heard.gameObject, name);
		}
		return heard;
	}

	// A typed word as play takes it, then time for the page to settle.
	static void Press(string word) {
		Gamepad.Press(word);
		EngineHost.Frames(90);
	}

	static void Tap(InputControl control) {
		control.SetState(true);
		EngineHost.Frame();
		control.SetState(false);
		EngineHost.Frame();
	}

	static void Key(KeyCode key) {
		EngineHost.SetKey(key, true);
		EngineHost.Frame();
		EngineHost.SetKey(key, false);
		EngineHost.Frame();
	}

	static int Section {
		get { return BBBookController.instance.currentSectionID; }
	}

	static GameObject Button(string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<GamepadControlledButton>().gamepadSprite = Scenes.Child(go, "Mark");
		return go;
	}

	static bool Marked(GameObject button) {
		return button.GetComponent<GamepadControlledButton>().gamepadSprite.activeSelf;
	}

	[Fact]
	public void PadMovesBetweenChoicesTurnsSkipsToTheEndGoesBackAndOpensTheMenu() {
		World.Start("-gamepadActive");
		Assert.Contains("] Cross the courtyard (A)", World.Screen());
		Press("right");
		Press("right");
		Press("left");
		Assert.Contains("] Search the guardhouse (A)", World.Screen());
		Assert.DoesNotContain("courtyard (A)", World.Screen());
		Press("left");
		Press("a");
		Assert.Equal(2, Section);
		Press("b");
		Assert.Equal(1, Section);
		Press("a");
		Assert.DoesNotContain("A crow lands", World.Screen());
		Press("x");
		Assert.Contains("A crow lands on the well.", World.Screen());
		Press("a");
		Assert.Equal(1, Section);
		Heard heard = Listen("BBGamepadControllerDidRegisterMenuOpen");
		Press("y");
		Assert.Equal(new[] { "menu open" }, heard.names);
	}

	[Fact]
	public void TappingThePageSwitchesBackToTouchModeUntilAIsPressed() {
		World.Start("-gamepadActive");
		EngineHost.Click(BBMasterLayout.instance.scrollControl.gameObject);
		Assert.False(GamepadController.instance.gamepadIsActive);
		Press("a");
		Assert.True(GamepadController.instance.gamepadIsActive);
		Assert.Equal(1, Section);
		Press("a");
		Assert.Equal(2, Section);
	}

	[Fact]
	public void PadCombosOpenTheGearScreenAndRestart() {
		World.Start("-gamepadActive");
		InputDevice pad = InputManager.ActiveDevice;
		Heard heard = Listen("BBShowLoadingPanel");
		for (int i = 0; i < 7; i++) {
			Tap(pad.LeftTrigger);
		}
		Tap(pad.RightBumper);
		Assert.Equal(new[] { "gear" }, heard.names);
		Assert.True(GamepadController.instance.gearScreenLoaded);
		Press("a");
		Assert.False(GamepadController.instance.gearScreenLoaded);

		GamepadController before = GamepadController.instance;
		for (int i = 0; i < 5; i++) {
			Tap(pad.DPadLeft);
		}
		Tap(pad.RightTrigger);
		EngineHost.Frames(150);
		Assert.True(before == null);
		Assert.Equal("mainScene", Application.loadedLevelName);
	}

	[Fact]
	public void AllShouldersFourFingersOrAnIdleDemoStartAutoplay() {
		World.Start("-gamepadActive");
		InputDevice pad = InputManager.ActiveDevice;
		foreach (InputControl shoulder in new[] { pad.LeftTrigger, pad.RightTrigger, pad.LeftBumper, pad.RightBumper }) {
			shoulder.SetState(true);
		}
		EngineHost.Frames(150);
		Assert.False(GamepadController.instance.autoPlayIsActive);
		EngineHost.Frames(60);
		Assert.True(GamepadController.instance.autoPlayIsActive);

		World.Start();
		EngineHost.SetTouches(new Touch(), new Touch(), new Touch(), new Touch());
		EngineHost.Frames(160);
		Assert.True(GamepadController.instance.gamepadIsActive && GamepadController.instance.autoPlayIsActive);

		World.Start("-demoMode", "-gamepadActive");
		Heard heard = Listen("BBTurntoWasPressed");
		EngineHost.Frames(600);
		Assert.True(GamepadController.instance.autoPlayIsActive);
		Assert.Contains("turn", heard.names);
	}

	[Fact]
	public void PanelButtonsRegisterWhileInViewAndShowTheirMarksInGamepadMode() {
		World.Start("-gamepadActive");
		InputResponder page = BBMasterLayout.instance.inputResponder;
		int choices = page.radioButtonCount();
		GameObject panel = Button("Panel");
		panel.AddComponent<PanelGamepadButtonRegister>();
		Heard heard = panel.AddComponent<Heard>();
		panel.SendMessage("panelWillMoveIn");
		page.changeSelectionIndex(choices);
		Assert.True(Marked(panel));
		Press("a");
		Assert.Equal(new[] { "click" }, heard.names);
		panel.SendMessage("panelWillMoveOut");
		Assert.Equal(choices, page.radioButtonCount());

		GameObject glyph = new GameObject("Glyph");
		glyph.AddComponent<UISprite>();
		glyph.AddComponent<GamepadSpriteImage>();
		Assert.False(glyph.GetComponent<UISprite>().enabled);
		GameObject hint = new GameObject("Hint");
		hint.SetActive(false);
		GamepadActivator activator = hint.AddComponent<GamepadActivator>();
		activator.activeWithGamepad = true;
		activator.activateList = new List<GameObject> { glyph };
		hint.SetActive(true);
		Assert.True(glyph.activeSelf);
		BBNotificationServer.instance.postNotification("BBScrollControllerDidRegisterTap");
		hint.SendMessage("updateDisplay");
		Assert.False(glyph.activeSelf);
		page.changeSelectionIndex(0);
		Assert.DoesNotContain("(A)", World.Screen());
	}

	[Fact]
	public void EscMenuAndBackquoteKeysPostTheirNotifications() {
		World.Start();
		Heard heard = Listen("BBEscButtonPressed", "BBMenuButtonPressed", "BBBackquoteButtonPressed");
		Press("esc");
		Key(KeyCode.Menu);
		Key(KeyCode.BackQuote);
		Assert.Equal(new[] { "esc", "menu", "backquote" }, heard.names);
	}

	[Fact]
	public void InputEventNotifierCallsBackOnAKeyAClickOrATouch() {
		World.Start();
		int calls = 0;
		BBInputEventNotifier notifier = new GameObject("Notifier").AddComponent<BBInputEventNotifier>();
		Key(KeyCode.BackQuote);
		notifier.completionAction = delegate { calls++; };
		Key(KeyCode.BackQuote);
		Assert.Equal(1, calls);
		Assert.True(notifier == null);
		notifier = new GameObject("Notifier").AddComponent<BBInputEventNotifier>();
		notifier.completionAction = delegate { calls++; };
		notifier.notifyOnKeyDown = notifier.destroyOnComplete = false;
		Key(KeyCode.BackQuote);
		EngineHost.SetMouse(Vector3.zero, true);
		EngineHost.Frame();
		EngineHost.SetMouse(Vector3.zero, false);
		EngineHost.SetTouches(new Touch());
		EngineHost.Frame();
		Assert.Equal(3, calls);
	}

	static MouseFollower Cursor() {
		GameObject cursor = new GameObject("Cursor");
		cursor.SetActive(false);
		MouseFollower follower = cursor.AddComponent<MouseFollower>();
		follower.arrowCursor = follower.currentCursor = Scenes.Child(cursor, "Arrow");
		follower.leftFlipCursor = Scenes.Child(cursor, "Left");
		follower.rightFlipCursor = Scenes.Child(cursor, "Right");
		cursor.SetActive(true);
		EngineHost.Frames(2);
		return follower;
	}

	[Fact]
	public void MouseFollowerDrawsTheCursorOnDesktopsOnly() {
		World.Start();
		Assert.False(Cursor().gameObject.activeSelf);
		BBConfigManager.instance.addGameConfigEntryForKey("1", "platformdesktop");
		EngineHost.SetScreenSize(800, 600);
		EngineHost.SetMouse(new Vector3(500, 200, 0), false);
		MouseFollower follower = Cursor();
		Assert.False(Screen.showCursor);
		Assert.Equal(new Vector3(100, -100, 0), follower.arrowCursor.transform.localPosition);
		follower.changeToRightCursor();
		Assert.True(follower.rightFlipCursor.activeSelf && !follower.arrowCursor.activeSelf);
	}

	[Fact]
	public void ThePadGoesToTheTopResponderUntilItIsPopped() {
		World.Start("-gamepadActive");
		int popupTaps = 0, dialogTaps = 0;
		InputResponder popup = new InputResponder { actionOne = delegate { popupTaps++; } };
		InputResponder dialog = new InputResponder { actionOne = delegate { dialogTaps++; } };
		GamepadController.instance.pushResponder(popup);
		Press("a");
		GamepadController.instance.pushResponder(dialog);
		GamepadController.instance.popResponder(popup);
		Press("a");
		Assert.Equal(1, popupTaps);
		Assert.Equal(1, dialogTaps);
		GamepadController.instance.popResponder(dialog);
		Press("a");
		Assert.Equal(2, Section);
	}

	[Fact]
	public void SelectionStopsAtTheEndsFollowsSetDirectionsAndDownWithNothingTaps() {
		World.Start("-gamepadActive");
		var responder = new InputResponder();
		GameObject[] row = { Button("0"), Button("1"), Button("2") };
		foreach (GameObject button in row) {
			responder.registerRadioButton(button);
		}
		Assert.True(Marked(row[0]));
		responder.moveSelectionLeft();
		responder.moveSelectionUp();
		Assert.True(Marked(row[0]));
		for (int i = 0; i < 4; i++) {
			responder.moveSelectionRight();
		}
		responder.moveSelectionDown();
		Assert.True(Marked(row[2]) && !Marked(row[1]));

		GamepadSelectionDirection first = row[0].AddComponent<GamepadSelectionDirection>();
		first.rightSelection = row[1];
		row[1].AddComponent<GamepadSelectionDirection>().leftSelection = row[0];
		responder.changeSelectionIndex(1);
		responder.moveSelectionRight();
		Assert.True(Marked(row[1]));
		responder.moveSelectionLeft();
		Assert.True(Marked(row[0]));
		responder.moveSelectionDown();
		Assert.True(Marked(row[2]) && !Marked(row[0]));
		responder.moveSelectionUp();
		Assert.True(Marked(row[0]));

		int taps = 0;
		var empty = new InputResponder { actionOne = delegate { taps++; } };
		empty.moveSelectionDown();
		Assert.Equal(1, taps);
	}
}
