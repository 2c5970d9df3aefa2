using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class MoodMapTests {

	static readonly Color sand = new Color(0.9f, 0.8f, 0.6f), sky = new Color(0.4f, 0.6f, 0.9f);
	static readonly Color slate = new Color(0.2f, 0.2f, 0.3f), thunder = new Color(0.1f, 0.1f, 0.2f);

	static void AtTheTower() {
		World.Start();
		Tap("Climb the weather tower");
	}

	static Color[] Corners(BBGradientQuad quad) {
		return new[] { quad.colorA, quad.colorB, quad.colorC, quad.colorD };
	}

	[Fact]
	public void StormMoodLerpsTheBackdropSwapsItsPartsRainsAndIsSavedAndBackdropChunksSetItsTexture() {
		AtTheTower();
		BBBackdropControl backdrop = BBBackdropControl.instance;
		UISprite sprite = backdrop.GetComponentInChildren<BBMoodChangeUISprite>().targetSprite;
		MeshRenderer ground = backdrop.GetComponentInChildren<BBMoodChangeMaterial>().targetMesh;
		GameObject sun = backdrop.GetComponent<BBMoodActivater>().targetList[0];
		ParticleSystem rain = BBGameController.instance.rain;
		// In the default mood colours A and B are sand and C and D are sky.
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
		Assert.Equal("default", PlayerPrefs.GetString("savedMoodKey"));
		Assert.False(rain.isPlaying);
		// Zero frames after the tap, so the loop below counts the lerp from its first frame.
		Tap("Call the storm", 0);
		int between = 0;
		for (int i = 0; i < 150; i++) {
			EngineHost.Frame();
			Color a = backdrop.backdropGradient.colorA;
			between += a != sand && a != slate ? 1 : 0;
		}
		// Colour A is between sand and slate for about 30 of the 150 frames. That is the length of
		// the lerp, with a frame of slack at either end.
		Assert.InRange(between, 28, 31);
		Assert.Equal(new[] { slate, slate, thunder, thunder }, Corners(backdrop.backdropGradient));
		// The override gradient must end on the same corners as the backdrop.
		Assert.Equal(Corners(backdrop.backdropGradient), Corners(backdrop.backdropOverrideGradient));
		Assert.Equal(new object[] { "stormSky", "mud", false }, new object[] { sprite.spriteName, ground.material.name, sun.activeSelf });
		Assert.True(rain.isPlaying);
		Assert.Equal("storm", BBConfigManager.instance.stringForKey("mood"));
		Assert.Equal("storm", PlayerPrefs.GetString("savedMood"));
		Tap("Wait for the storm to pass");
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
		Assert.Equal(new object[] { "sunnySky", "grass", true }, new object[] { sprite.spriteName, ground.material.name, sun.activeSelf });
		Assert.False(rain.isPlaying);
		Assert.Equal("default", BBConfigManager.instance.stringForKey("mood"));
		Assert.Equal("default", PlayerPrefs.GetString("savedMood"));
		Assert.Equal("default", backdrop.mood);
		Tap("Back to the tower");
		Tap("Light the fireworks");
		// Backdrop chunks set the gradient's texture: "night" for the fireworks page and "sky"
		// back at the tower.
		Assert.Equal("night", backdrop.backdropGradient.renderer.material.mainTexture.name);
		Tap("Back to the tower");
		Assert.Equal("sky", backdrop.backdropGradient.renderer.material.mainTexture.name);

		// A mood the config does not name takes the default mood's colours.
		backdrop.setMood("storm");
		// 35 frames let each lerp finish before the next mood starts.
		EngineHost.Frames(35);
		backdrop.setMood("misty");
		EngineHost.Frames(35);
		Assert.Equal(new[] { sand, sand, sky, sky }, Corners(backdrop.backdropGradient));
	}

	[Fact]
	public void FireworksFromTheBookAndTheOtherEffectsPlayOnTheirNotifications() {
		AtTheTower();
		Fireworks fireworks = Find<Fireworks>();
		Tap("Light the fireworks");
		Assert.True(fireworks.fireworksAreActive);
		Assert.Contains(fireworks.fireworks, f => f.isPlaying);
		Tap("Back to the tower");
		Assert.False(fireworks.fireworksAreActive);

		ConfettiPoppers poppers = Find<ConfettiPoppers>();
		ConfettiSheet sheet = Find<ConfettiSheet>();
		BBNotificationServer.instance.postNotification("StartConfettiPoppers");
		BBNotificationServer.instance.postNotification("StartConfettiSheet");
		Assert.True(poppers.fireworks[0].isPlaying && sheet.fireworks[0].isPlaying);
		BBNotificationServer.instance.postNotification("EndConfettiPoppers");
		BBNotificationServer.instance.postNotification("EndConfettiSheet");
		// The sheet is deactivated, not just stopped.
		Assert.False(poppers.fireworks[0].isPlaying || sheet.fireworks[0].gameObject.activeSelf);

		LogoSpinTransition spin = Find<LogoSpinTransition>();
		BBNotificationServer.instance.postNotification("BBShowSpinTransition");
		Assert.True(spin.spinny.activeSelf && spin.logoCamera.enabled);
		// The spin transition ends within 40 frames and hides the logo and its camera again.
		EngineHost.Frames(40);
		Assert.False(spin.spinny.activeSelf || spin.logoCamera.enabled);
	}

	[Fact]
	public void MapButtonSpawnsItsParticleEffect() {
		World.Start();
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
		// Both checkpoints show as buttons, tower before harbour, with any lines in between.
		Assert.Matches(@"\[\d+\] Weather tower\n(.*\n)*\[\d+\] Harbour\n", screen);
		Assert.DoesNotContain("Mill gate", screen);
		Assert.DoesNotContain("Cellar", screen);
		YouAreHereMarker here = Find<YouAreHereMarker>();
		Transform harbour = here.allMarkers.Single(m => m.checkpointName == "Harbour").transform;
		Assert.Equal(harbour.localPosition, here.transform.localPosition);
		// The pan moves opposite to the harbour's x so the harbour marker sits centred.
		Assert.Equal(-harbour.localPosition.x, Find<BBMapPan>().transform.localPosition.x);

		Tap("Weather tower");
		Assert.Equal("Weather tower", BBConfigManager.instance.stringForKey("checkpoint to load"));
		Assert.Equal(BBConfigManager.instance.intForKey("named section checkpointareyousure"), BBBookController.instance.currentSectionID);
		screen = World.Screen();
		Assert.Contains("Load the checkpoint Weather tower?", screen);
		Assert.DoesNotContain("Close the map", screen);
		// Opening the are-you-sure section closes the map.
		Assert.Null(Find<BBMapPan>());
	}

	[Fact]
	public void MapPansByDragWithinItsBoundsSnapsBackAndHidesLabelsWhenZoomedOut() {
		AtTheTower();
		Tap("Menu");
		Tap("Map");
		BBMapPan mapPan = Find<BBMapPan>();
		Transform pan = mapPan.transform;
		Transform map = Find<BBMapScale>().transform;
		GameObject label = Find<CheckpointMarker>().label.gameObject;
		Assert.Equal(-600f, pan.localPosition.x);
		EngineHost.SetMouse(new Vector3(100f, 100f, 0f), true);
		EngineHost.Frame();
		EngineHost.SetMouse(new Vector3(1100f, 100f, 0f), true);
		EngineHost.Frame();
		// A drag of 1000 pixels moves the pan from -600 to 400, one unit per pixel.
		Assert.Equal(400f, pan.localPosition.x);
		EngineHost.SetMouse(new Vector3(1100f, 100f, 0f), false);
		EngineHost.Frames(10);
		// After release the map snaps back until its upper-left corner meets the camera's
		// top-left, to 3 decimal places.
		Assert.Equal(mapPan.panCam.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).x, mapPan.upperLeft.transform.position.x, 3);

		Pinch(200f, 100f);
		// Pinching from 200 to 100 halves the scale to 0.5 and hides the labels. Within 30 frames
		// it springs back to 1.
		Assert.Equal(0.5f, map.localScale.x);
		Assert.False(label.activeSelf);
		EngineHost.Frames(30);
		Assert.Equal(1f, map.localScale.x);
		Pinch(100f, 300f);
		// Pinching from 100 to 300 triples the scale to 3, and the labels show again.
		Assert.Equal(3f, map.localScale.x);
		Assert.True(label.activeSelf);
	}

	static void Pinch(float from, float to) {
		foreach (float distance in new[] { from, to }) {
			EngineHost.SetTouches(new Touch { position = Vector2.zero, phase = TouchPhase.Moved }, new Touch { position = new Vector2(distance, 0f), phase = TouchPhase.Moved });
			EngineHost.Frame();
		}
		// No touches ends the pinch.
		EngineHost.SetTouches();
		EngineHost.Frame();
	}
}
