using System.Collections.Generic;
using UnityEngine;
using Xunit;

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
		Assert.Equal(new[] { "willIn", "didIn" }, heard.messages);
		Assert.Equal(Vector3.zero, settings.transform.localPosition);
		Assert.Equal(slider.endPosition, buttons.localPosition);
		Assert.Matches("(?m)] Close\r?$", World.Screen());

		EngineHost.Click(GameObject.Find("Close"));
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
		Assert.Equal(0.5f, dim.color.a);

		BBBlackoutPanel.clear();
		EngineHost.Frames(30);
		Assert.False(dim.gameObject.activeSelf);
		Assert.Equal(0f, dim.color.a);
	}
}
