using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MoodMapTests {

	static readonly Color sand = new Color(0.9f, 0.8f, 0.6f), sky = new Color(0.4f, 0.6f, 0.9f);
	static readonly Color slate = new Color(0.2f, 0.2f, 0.3f), thunder = new Color(0.1f, 0.1f, 0.2f);

	static void Tap(string label, int frames = 150) {
		var display = new Display(TextWriter.Null);
		string screen = display.Render();
		Match m = Regex.Match(screen, @"^\[(\d+)\] " + Regex.Escape(label), RegexOptions.Multiline);
		Assert.True(m.Success, label + " is not on the screen:\n" + screen);
		EngineHost.Click(display.Tappables[int.Parse(m.Groups[1].Value) - 1]);
		EngineHost.Frames(frames);
	}

	static void AtTheTower() {
		World.Fresh();
		World.Boot();
		Tap("Climb the weather tower");
	}

	static Color[] Corners(BBGradientQuad quad) {
		return new[] { quad.colorA, quad.colorB, quad.colorC, quad.colorD };
	}

	[Fact]
	public void MoodPickupLerpsTheBackdropOverTheMoodChangeTimeAndBackdropChunksSetItsTexture() {
		AtTheTower();
		BBBackdropControl backdrop = BBBackdropControl.instance;
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
		Tap("Call the storm", 0);
		int between = 0;
		for (int i = 0; i < 150; i++) {
			EngineHost.Frame();
			Color a = backdrop.backdropGradient.colorA;
			between += a != sand && a != slate ? 1 : 0;
		}
		Assert.InRange(between, 28, 31);
		Assert.Equal(new[] { slate, slate, thunder, thunder }, Corners(backdrop.backdropGradient));
		Assert.Equal(Corners(backdrop.backdropGradient), Corners(backdrop.backdropOverrideGradient));
		Tap("Wait for the storm to pass");
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
		Tap("Back to the tower");
		Tap("Light the fireworks");
		Assert.Equal("night", backdrop.backdropGradient.renderer.material.mainTexture.name);
		Tap("Back to the tower");
		Assert.Equal("sky", backdrop.backdropGradient.renderer.material.mainTexture.name);
	}

	[Fact]
	public void MoodChangeSwapsTheSpriteTheMaterialAndTheActiveState() {
		AtTheTower();
		GameObject backdrop = BBBackdropControl.instance.gameObject;
		UISprite sprite = backdrop.GetComponentInChildren<BBMoodChangeUISprite>().targetSprite;
		MeshRenderer ground = backdrop.GetComponentInChildren<BBMoodChangeMaterial>().targetMesh;
		GameObject sun = backdrop.GetComponent<BBMoodActivater>().targetList[0];
		Tap("Call the storm");
		Assert.Equal(new object[] { "stormSky", "mud", false }, new object[] { sprite.spriteName, ground.material.name, sun.activeSelf });
		Tap("Wait for the storm to pass");
		Assert.Equal(new object[] { "sunnySky", "grass", true }, new object[] { sprite.spriteName, ground.material.name, sun.activeSelf });
	}

	[Fact]
	public void SaveMoodThenRestoreMoodBringsTheMoodBack() {
		AtTheTower();
		Assert.Equal("default", PlayerPrefs.GetString("savedMoodKey"));
		Tap("Call the storm");
		Assert.Equal("storm", BBConfigManager.instance.stringForKey("mood"));
		Assert.Equal("storm", PlayerPrefs.GetString("savedMood"));
		Tap("Wait for the storm to pass");
		Assert.Equal("default", BBConfigManager.instance.stringForKey("mood"));
		Assert.Equal("default", PlayerPrefs.GetString("savedMood"));
		Assert.Equal("default", BBBackdropControl.instance.mood);
	}

	[Fact]
	public void RainChunkStartsAndStopsTheRain() {
		AtTheTower();
		ParticleSystem rain = BBGameController.instance.rain;
		Assert.False(rain.isPlaying);
		Tap("Call the storm");
		Assert.True(rain.isPlaying);
		Tap("Wait for the storm to pass");
		Assert.False(rain.isPlaying);
	}

	[Fact]
	public void FireworksFromTheBookAndTheOtherEffectsPlayOnTheirNotifications() {
		AtTheTower();
		Fireworks fireworks = Object.FindObjectOfType(typeof(Fireworks)) as Fireworks;
		Tap("Light the fireworks");
		Assert.True(fireworks.fireworksAreActive);
		Assert.Contains(fireworks.fireworks, f => f.isPlaying);
		Tap("Back to the tower");
		Assert.False(fireworks.fireworksAreActive);

		ConfettiPoppers poppers = Object.FindObjectOfType(typeof(ConfettiPoppers)) as ConfettiPoppers;
		ConfettiSheet sheet = Object.FindObjectOfType(typeof(ConfettiSheet)) as ConfettiSheet;
		BBNotificationServer.instance.postNotification("StartConfettiPoppers");
		BBNotificationServer.instance.postNotification("StartConfettiSheet");
		Assert.True(poppers.fireworks[0].isPlaying && sheet.fireworks[0].isPlaying);
		BBNotificationServer.instance.postNotification("EndConfettiPoppers");
		BBNotificationServer.instance.postNotification("EndConfettiSheet");
		Assert.False(poppers.fireworks[0].isPlaying || sheet.fireworks[0].gameObject.activeSelf);

		LogoSpinTransition spin = Object.FindObjectOfType(typeof(LogoSpinTransition)) as LogoSpinTransition;
		BBNotificationServer.instance.postNotification("BBShowSpinTransition");
		Assert.True(spin.spinny.activeSelf && spin.logoCamera.enabled);
		EngineHost.Frames(40);
		Assert.False(spin.spinny.activeSelf || spin.logoCamera.enabled);
	}

	[Fact]
	public void MapButtonSpawnsItsParticleEffect() {
		World.Fresh();
		World.Boot();
		Tap("Menu");
		GameObject button = GameObject.Find("MapButton");
		Tap("Map");
		ParticleSystem sparkle = button.GetComponentsInChildren<ParticleSystem>(true).Single();
		Assert.Equal("Sparkle(Clone)", sparkle.name);
		Assert.True(sparkle.isPlaying);
	}

	[Fact]
	public void MapMarksTheVisitedCheckpointsPansToYouAreHereAndAMarkerOpensItsAreYouSure() {
		AtTheTower();
		Tap("Walk to the harbour");
		Tap("Menu");
		Tap("Map");
		string screen = World.Screen();
		Assert.Matches(@"\[\d+\] Weather tower\n(.*\n)*\[\d+\] Harbour\n", screen);
		Assert.DoesNotContain("Mill gate", screen);
		Assert.DoesNotContain("Cellar", screen);
		YouAreHereMarker here = Object.FindObjectOfType(typeof(YouAreHereMarker)) as YouAreHereMarker;
		Transform harbour = here.allMarkers.Single(m => m.checkpointName == "Harbour").transform;
		Assert.Equal(harbour.localPosition, here.transform.localPosition);
		Assert.Equal(-harbour.localPosition.x, (Object.FindObjectOfType(typeof(BBMapPan)) as BBMapPan).transform.localPosition.x);

		Tap("Weather tower");
		Assert.Equal("Weather tower", BBConfigManager.instance.stringForKey("checkpoint to load"));
		Assert.Equal(BBConfigManager.instance.intForKey("named section checkpointareyousure"), BBBookController.instance.currentSectionID);
		screen = World.Screen();
		Assert.Contains("Load the checkpoint Weather tower?", screen);
		Assert.DoesNotContain("Close the map", screen);
		Assert.Null(Object.FindObjectOfType(typeof(BBMapPan)));
	}

	[Fact]
	public void MapPansByDragWithinItsBoundsSnapsBackAndHidesLabelsWhenZoomedOut() {
		AtTheTower();
		Tap("Menu");
		Tap("Map");
		BBMapPan mapPan = Object.FindObjectOfType(typeof(BBMapPan)) as BBMapPan;
		Transform pan = mapPan.transform;
		Transform map = (Object.FindObjectOfType(typeof(BBMapScale)) as BBMapScale).transform;
		GameObject label = (Object.FindObjectOfType(typeof(CheckpointMarker)) as CheckpointMarker).label.gameObject;
		Assert.Equal(-600f, pan.localPosition.x);
		EngineHost.SetMouse(new Vector3(100f, 100f, 0f), true);
		EngineHost.Frame();
		EngineHost.SetMouse(new Vector3(1100f, 100f, 0f), true);
		EngineHost.Frame();
		Assert.Equal(400f, pan.localPosition.x);
		EngineHost.SetMouse(new Vector3(1100f, 100f, 0f), false);
		EngineHost.Frames(10);
		Assert.Equal(mapPan.panCam.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).x, mapPan.upperLeft.transform.position.x, 3);

		Pinch(200f, 100f);
		Assert.Equal(0.5f, map.localScale.x);
		Assert.False(label.activeSelf);
		EngineHost.Frames(30);
		Assert.Equal(1f, map.localScale.x);
		Pinch(100f, 300f);
		Assert.Equal(3f, map.localScale.x);
		Assert.True(label.activeSelf);
	}

	static void Pinch(float from, float to) {
		foreach (float distance in new[] { from, to }) {
			EngineHost.SetTouches(new Touch { position = Vector2.zero, phase = TouchPhase.Moved }, new Touch { position = new Vector2(distance, 0f), phase = TouchPhase.Moved });
			EngineHost.Frame();
		}
		EngineHost.SetTouches();
		EngineHost.Frame();
	}

	[Fact]
	public void MoodColourLerpStartsAtTheOldColoursEndsAtTheMoodsAndFallsBackToDefault() {
		AtTheTower();
		BBBackdropControl backdrop = BBBackdropControl.instance;
		backdrop.setMood("storm");
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
		EngineHost.Frames(15);
		Assert.Equal(Color.Lerp(sand, slate, 0.5f).r, backdrop.backdropGradient.colorA.r, 0.01);
		EngineHost.Frames(20);
		Assert.Equal(new[] { slate, slate, thunder, thunder }, Corners(backdrop.backdropGradient));
		backdrop.setMood("misty");
		EngineHost.Frames(35);
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
	}
}
