using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static World;

public class PanelTests {

	class Heard : MonoBehaviour {
		public List<string> messages = new List<string>();
		void panelWillMoveIn() { messages.Add("willIn"); }
		void panelDidMoveIn() { messages.Add("didIn"); }
		void panelWillMoveOut() { messages.Add("willOut"); }
		void panelDidMoveOut() { messages.Add("didOut"); }
	}

	[Fact]
	public void MenuButtonMovesTheSettingsPanelInAndCloseMovesItOut() {
		World.Start();
		GameObject settings = GameObject.Find("SettingsPanel");
		Heard heard = settings.AddComponent<Heard>();
		BBPanelSlider slider = settings.GetComponentsInChildren<BBPanelSlider>(true)[0];
		Transform buttons = slider.transform;

		EngineHost.Click(GameObject.Find("MenuButton"));
		EngineHost.Frames(30);
		// A panel hears willIn before didIn, and on the way out willOut before didOut.
		Assert.Equal(new[] { "willIn", "didIn" }, heard.messages);
		Assert.Equal(Vector3.zero, settings.transform.localPosition);
		Assert.Equal(slider.endPosition, buttons.localPosition);
		// (?m) lets $ match at each line end, and \r? allows CRLF screen text.
		Assert.Matches("(?m)] Close\r?$", World.Screen());

		EngineHost.Click(GameObject.Find("Close"));
		// slideOutTime is in seconds and is stepped at 30 frames each, plus one frame so the slide
		// has surely finished. For example, 0.5 s gives 16 frames.
		EngineHost.Frames((int)(slider.slideOutTime * 30) + 1);
		Assert.Equal(new[] { "willIn", "didIn", "willOut", "didOut" }, heard.messages);
		Assert.Equal(settings.GetComponent<BBPanelMover>().parkingSpot, settings.transform.localPosition);
		Assert.Equal(slider.startPosition, buttons.localPosition);
		Assert.DoesNotMatch("(?m)] Close\r?$", World.Screen());
	}

	[Fact]
	public void PopupShowsItsTextAndButtonsAndCallsBackTheChosenOne() {
		World.Start();
		string chosen = null;
		BBPopupPanel popup = BBPopupPanel.mainPopup();
		popup.setMainContent("Open the door?");
		popup.setButtonLabel(0, "Yes");
		popup.setButtonAction(0, () => chosen = "yes");
		popup.setButtonLabel(1, "No");
		popup.setButtonAction(1, () => chosen = "no");
		popup.show();
		EngineHost.Frames(30);
		string screen = World.Screen();
		Assert.Contains("Open the door?", screen);
		Assert.Contains("] Yes", screen);
		Assert.Contains("] No", screen);

		EngineHost.Click(popup.buttons[1].gameObject);
		EngineHost.Frames(30);
		Assert.Equal("no", chosen);
		Assert.DoesNotContain("Open the door?", World.Screen());
	}

	[Fact]
	public void BlackoutDarkensAndClears() {
		World.Start();
		BBBlackoutPanel.halfBlack();
		EngineHost.Frames(30);
		UISprite dim = BBBlackoutPanel.instance.blackoutSprite;
		Assert.True(dim.gameObject.activeSelf);
		// Half black means the sprite's alpha is 0.5. A clear panel is alpha 0 and inactive.
		Assert.Equal(0.5f, dim.color.a);

		BBBlackoutPanel.clear();
		EngineHost.Frames(30);
		Assert.False(dim.gameObject.activeSelf);
		Assert.Equal(0f, dim.color.a);
	}

	[Fact]
	public void AboutPopsWithItsIconItsCreditsSlideInAndCloseShutsThem() {
		World.Start();
		Tap("Menu");
		Tap("About");
		Transform about = GameObject.Find("AboutPanel").transform;
		Assert.Contains("The Sample book: a gamebook by the river.", World.Screen());
		Assert.Equal(Vector3.one, about.localScale);
		Assert.Equal(Vector3.one, Find<BBIconPopper>().popItem.transform.localScale);
		Transform credits = Find<BBSlideInPanelAction>().panelToPop.transform;
		Tap("Credits");
		Assert.Equal(Vector3.zero, credits.localPosition);

		Tap("Close");
		Assert.DoesNotContain("The Sample book: a gamebook by the river.", World.Screen());
		// Closing leaves the about panel at scale 0.001 and the credits parked at x -600.
		Assert.Equal(0.001f, about.localScale.x);
		Assert.Equal(new Vector3(-600f, 0f, 0f), credits.localPosition);
	}

	[Fact]
	public void HelpSwapsForTheSettingsFadesItsPageInAndRetractsItself() {
		World.Start();
		Tap("Menu");
		BBPanelMover help = GameObject.Find("HelpPanel").GetComponent<BBPanelMover>();
		// 13 frames catch the help page while it is still fading in.
		Tap("Help", 13);
		Assert.False(GameObject.Find("SettingsPanel").GetComponent<BBPanelMover>().panelIsShowing);
		UILabel page = help.GetComponentInChildren<UILabel>();
		Assert.True(page.color.a < 1f);
		EngineHost.Frames(30);
		Assert.Equal(1f, page.color.a);
		Assert.Contains("Type a number to tap it", World.Screen());

		// The help panel retracts by itself within ten seconds and removes its page label.
		EngineHost.Frames(30 * 10);
		Assert.False(help.panelIsShowing);
		Assert.Null(help.GetComponentInChildren<UILabel>());
		Assert.DoesNotContain("Type a number to tap it", World.Screen());
	}

	[Fact]
	public void PressedButtonsLightenNudgeAndWiggleThenSettle() {
		World.Start();
		GameObject menu = GameObject.Find("MenuButton");
		UIWidget back = menu.GetComponent<BBActionDarken>().theWidget;
		Color color = back.color;
		Vector3 at = menu.transform.localPosition;
		// Only 2 frames after the tap, the button is still lightened and nudged down.
		Tap("Menu", 2);
		Assert.True(back.color.r > color.r);
		Assert.True(menu.transform.localPosition.y < at.y);
		EngineHost.Frames(30);
		Assert.Equal(color, back.color);
		Assert.Equal(at, menu.transform.localPosition);

		Transform about = Find<BBActionWiggle>().transform;
		Vector3 rest = about.localPosition;
		// 3 frames after the tap, the About button is still wiggling.
		Tap("About", 3);
		Assert.NotEqual(rest.x, about.localPosition.x);
		EngineHost.Frames(30);
		Assert.Equal(rest, about.localPosition);
	}

	[Fact]
	public void SignpostShowsTheMenuNoteWhichHidesWithTheSettingsOpenAndFadesOut() {
		World.Start();
		Tap("Read the signpost", 30);
		Assert.Contains("Tap Menu for the settings", World.Screen());
		Tap("Menu", 15);
		Assert.DoesNotContain("Tap Menu for the settings", World.Screen());
		Tap("Close", 15);
		Assert.Contains("Tap Menu for the settings", World.Screen());
		// The note fades out by itself within five seconds.
		EngineHost.Frames(30 * 5);
		Assert.DoesNotContain("Tap Menu for the settings", World.Screen());
	}

	[Fact]
	public void LoadingPanelSpinnerTurnsWhileItShows() {
		World.Start();
		Transform spinner = GameObject.Find("LoadingPanel").GetComponentsInChildren<BBSpinner>(true)[0].transform;
		BBNotificationServer.instance.postNotification("BBShowLoadingPanel");
		Assert.Contains("Loading...", World.Screen());
		float angle = spinner.localEulerAngles.z;
		EngineHost.Frames(30);
		// The spinner turns 350 degrees in 30 frames, wrapped at 360. An angle of 20 ends at 10.
		Assert.Equal((angle + 350f) % 360f, spinner.localEulerAngles.z, 2);

		BBNotificationServer.instance.postNotification("BBHideLoadingPanel");
		angle = spinner.localEulerAngles.z;
		EngineHost.Frames(30);
		// Once hidden, the spinner stops turning.
		Assert.Equal(angle, spinner.localEulerAngles.z);
	}
}
