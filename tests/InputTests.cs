using System.Collections.Generic;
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

	static void Key(KeyCode key) {
		// The key is held for one frame and released on the next, so press and release each land
		// in their own frame.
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
		// The "Mark" child is the selection mark. Marked reads whether it is active.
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
		// Right twice, then left, lands on the second choice. Only the selected choice carries
		// "(A)".
		Press("right");
		Press("right");
		Press("left");
		Assert.Contains("] Search the guardhouse (A)", World.Screen());
		Assert.DoesNotContain("courtyard (A)", World.Screen());
		Press("left");
		Press("a");
		Assert.Equal(2, Section);
		// b goes back to the section before.
		Press("b");
		Assert.Equal(1, Section);
		Press("a");
		Assert.DoesNotContain("A crow lands", World.Screen());
		// x skips the text to its end. The a pressed before it did not leave section 1.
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
		Heard heard = Listen("BBShowLoadingPanel");
		// Seven lt presses followed by rb form the combo that opens the gear screen. a then closes
		// it.
		for (int i = 0; i < 7; i++) {
			Press("lt");
		}
		Press("rb");
		Assert.Equal(new[] { "gear" }, heard.names);
		Assert.True(GamepadController.instance.gearScreenLoaded);
		Press("a");
		Assert.False(GamepadController.instance.gearScreenLoaded);

		GamepadController before = GamepadController.instance;
		// The combo is five lefts and then rt. It reloads mainScene.
		Press("left left left left left rt");
		// Unity's == reports a destroyed object as null. Assert.Null would not see that, because
		// the C# reference is still set.
		Assert.True(before == null);
		Assert.Equal("mainScene", Application.loadedLevelName);
	}

	[Fact]
	public void AllShouldersFourFingersOrAnIdleDemoStartAutoplay() {
		World.Start("-gamepadActive");
		Press("lt+rt+lb+rb");
		Assert.True(GamepadController.instance.autoPlayIsActive);

		World.Start();
		// Four touches held for 160 frames switch on both gamepad mode and autoplay.
		EngineHost.SetTouches(new Touch(), new Touch(), new Touch(), new Touch());
		EngineHost.Frames(160);
		Assert.True(GamepadController.instance.gamepadIsActive && GamepadController.instance.autoPlayIsActive);

		// With demo mode and no input for 600 frames, autoplay starts and turns the pages.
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
		// Index "choices" is one past the page's own choices, which is where the panel's button
		// was registered.
		page.changeSelectionIndex(choices);
		Assert.True(Marked(panel));
		Press("a");
		Assert.Equal(new[] { "click" }, heard.names);
		panel.SendMessage("panelWillMoveOut");
		// Moving out unregisters the panel's button, so the count falls back to the page's own
		// choices.
		Assert.Equal(choices, page.radioButtonCount());
		// A tap on the page leaves gamepad mode, so no choice shows "(A)" even when reselected.
		BBNotificationServer.instance.postNotification("BBScrollControllerDidRegisterTap");
		page.changeSelectionIndex(0);
		Assert.DoesNotContain("(A)", World.Screen());
	}

	[Fact]
	public void MovingAfterTheSelectedPanelButtonMovedOutSelectsTheLastChoice() {
		World.Start("-gamepadActive");
		InputResponder page = BBMasterLayout.instance.inputResponder;
		GameObject panel = Button("Panel");
		panel.AddComponent<PanelGamepadButtonRegister>();
		panel.SendMessage("panelWillMoveIn");
		// Selection sits on the panel's button, past the end once that button moves out. Moving
		// right must then clamp to the last choice.
		page.changeSelectionIndex(page.radioButtonCount());
		panel.SendMessage("panelWillMoveOut");
		Press("right");
		Assert.Contains("] Rest at the inn (A)", World.Screen());
	}

	[Fact]
	public void TheMenuShowsThePadOrTheTouchHintAndTheNoteHidesItsPadGlyph() {
		World.Start("-gamepadActive");
		// In gamepad mode the note's pad glyph sprite is hidden.
		Assert.False(World.Find<GamepadSpriteImage>().GetComponent<UISprite>().enabled);
		World.Tap("Menu");
		Assert.Contains("A picks a choice", World.Screen());
		Assert.DoesNotContain("Tap a choice", World.Screen());
		World.Start();
		World.Tap("Menu");
		Assert.Contains("Tap a choice", World.Screen());
		Assert.DoesNotContain("A picks a choice", World.Screen());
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
	public void MouseFollowerDrawsTheCursorOnDesktopsOnly() {
		World.Start();
		Assert.Null(World.Find<MouseFollower>());
		World.Start("-config", "platformdesktop=1");
		EngineHost.SetScreenSize(800, 600);
		EngineHost.SetMouse(new Vector3(500, 200, 0), false);
		EngineHost.Frame();
		MouseFollower follower = World.Find<MouseFollower>();
		Assert.False(Screen.showCursor);
		Assert.Equal(new Vector3(100, -100, 0), follower.arrowCursor.transform.localPosition);
		follower.changeToRightCursor();
		Assert.True(follower.rightFlipCursor.activeSelf && !follower.arrowCursor.activeSelf);
	}

	[Fact]
	public void ThePadGoesToTheTopResponderUntilItIsPopped() {
		World.Start("-gamepadActive");
		int popupTaps = 0, dialogTaps = 0;
		// actionOne is what a runs on the responder at the top.
		InputResponder popup = new InputResponder { actionOne = delegate { popupTaps++; } };
		InputResponder dialog = new InputResponder { actionOne = delegate { dialogTaps++; } };
		GamepadController.instance.pushResponder(popup);
		Press("a");
		GamepadController.instance.pushResponder(dialog);
		// Only the named responder is popped, even when it is not on top. The dialog stays and
		// takes the next a.
		GamepadController.instance.popResponder(popup);
		Press("a");
		Assert.Equal(1, popupTaps);
		Assert.Equal(1, dialogTaps);
		GamepadController.instance.popResponder(dialog);
		// With both popped, a reaches the page again and picks choice one.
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
		// Selection stops at the ends. Left or up at 0 stays at 0, and four rights over three
		// buttons stop at 2.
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
		// row[1] sets only leftSelection, so right from it stays on row[1].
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
		// With no buttons at all, down runs actionOne as if a were pressed.
		empty.moveSelectionDown();
		Assert.Equal(1, taps);
	}
}
