using System.Linq;
using UnityEngine;
using Xunit;
using static World;
using Screen = UnityEngine.Screen;

public class SoundSettingsTests {

	// Quits play and starts it again on the same saves.
	static void Restart(string dataPath) {
		Application.Quit();
		World.Fresh(dataPath);
		World.Boot();
	}

	static BBSoundFX Fx {
		get { return BBSoundFX.instance; }
	}

	static AudioSource Ambience() {
		return GameObject.Find("Ambience").GetComponent<AudioSource>();
	}

	static BBTextBlock[] Blocks() {
		return Object.FindObjectsOfType(typeof(BBTextBlock)).Cast<BBTextBlock>().ToArray();
	}

	[Fact]
	public void SoundToggleTurnsEffectsOffAndOnAndTheChoiceSurvivesARestart() {
		string data = World.Start();
		Tap("Menu");
		Tap("Sound on");
		Assert.Contains("] Sound off", World.Screen());
		Fx.PlayClickSound();
		Assert.False(Fx.clickPlayer.isPlaying);

		Restart(data);
		Tap("Menu");
		Tap("Sound off");
		Assert.Contains("] Sound on", World.Screen());
		Fx.PlayClickSound();
		Assert.True(Fx.clickPlayer.isPlaying);
	}

	[Fact]
	public void MusicToggleCyclesOnLowAndOffAndTheMusicVolumeFollows() {
		World.Start();
		AudioSource background = Fx.musicSourceBackground.audio;
		Assert.True(background.isPlaying);
		// Music starts at 0.65; low is 0.2, and off stops the background.
		Assert.Equal(0.65f, background.volume, 3);
		Tap("Menu");
		Tap("Music on");
		Assert.True(Fx.clickPlayer.isPlaying);
		Assert.Contains("] Music low", World.Screen());
		Assert.Equal(0.2f, background.volume, 3);
		Tap("Music low");
		Assert.Contains("] Music off", World.Screen());
		Assert.False(background.isPlaying);
		Tap("Music off");
		Assert.Contains("] Music on", World.Screen());
		Assert.Equal(0.65f, background.volume, 3);
		Tap("Music on");
		// Only 5 frames pass between choosing off and choosing on again. The music must still end
		// up playing at 0.65.
		Tap("Music low", 5);
		Tap("Music off");
		Assert.True(background.isPlaying);
		Assert.Equal(0.65f, background.volume, 3);
	}

	[Fact]
	public void NarrationChunkPlaysItsClipOnceNarrationIsOnAndTheMusicChunkCrossfades() {
		World.Start();
		Tap("Sit with the bard");
		Tap("Listen to the bard");
		// Narration is off, so no clip is loaded yet.
		Assert.Null(Fx.narratePlayer.clip);
		Assert.True(Fx.musicSourceIntro.audio.isPlaying);
		Assert.False(Fx.musicSourceBackground.audio.isPlaying);
		Tap("Thank the bard");
		Tap("Ask for a song");
		Tap("Thank the bard");
		// No frames here; the loop waits up to 150 frames for narration to start.
		Tap("Listen to the bard", 0);
		for (int i = 0; i < 150 && !Fx.narratePlayer.isPlaying; i++) {
			EngineHost.Frame();
		}
		Assert.True(Fx.narratePlayer.isPlaying);
		Assert.Equal("bard", Fx.narratePlayer.clip.name);
		Assert.Equal(0.5f, Fx.narratePlayer.clip.length, 3);
	}

	[Fact]
	public void SoundChunksSetEffectsMusicAndNarrationPlayANamedSoundAndTheMusicLevelCarriesIntoTheToggleModes() {
		World.Start();
		Read(82);
		Assert.Equal(0, PlayerPrefs.GetInt("BBSoundEffectsOn"));
		Assert.Equal(0, PlayerPrefs.GetInt("BBNarrationOn"));
		Assert.Equal(2, PlayerPrefs.GetInt("BBMusicOn"));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("BBMusicLevel"));
		Assert.Equal(0f, Fx.clickPlayer.volume);
		// Level 0.2 with music mode 2 plays the background at 0.2 / 3 ≈ 0.067.
		Assert.Equal(0.2f / 3f, Fx.musicSourceBackground.audio.volume, 3);
		Read(83);
		Assert.Equal(1, PlayerPrefs.GetInt("BBSoundEffectsOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("BBNarrationOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("BBMusicOn"));
		Assert.Equal(0.65f, PlayerPrefs.GetFloat("BBMusicLevel"));
		Assert.Equal(0.65f, Fx.clickPlayer.volume, 3);
		Assert.Contains(Fx.effectPlayers, p => p.isPlaying && p.clip.name == "bell");
		Assert.Equal(0.65f, Fx.musicSourceBackground.audio.volume, 3);
		BBNotificationServer.instance.postNotification("PlayPunchStingSound");
		Assert.Contains(Fx.effectPlayers, p => p.isPlaying && p.clip.name == "punchsting");

		Read(82);
		Tap("Menu");
		// Section 82 left music mode 2, so the menu shows "Music low" and the next tap stops the
		// music.
		Tap("Music low");
		Assert.False(Fx.musicSourceBackground.audio.isPlaying);
		Tap("Music off");
		// Turning music back on uses the level 0.2 from section 82 rather than 0.65.
		Assert.Equal(0.2f, Fx.musicSourceBackground.audio.volume, 3);
	}

	[Fact]
	public void SoundEffectSourceFollowsTheEffectsSetting() {
		string data = World.Start();
		AudioSource ambience = Ambience();
		Assert.Equal(0.65f, ambience.volume, 3);
		Read(82);
		// Effects off silences this source too, and the restart keeps it silent.
		Assert.Equal(0f, ambience.volume);
		Restart(data);
		Assert.Equal(0f, Ambience().volume);
	}

	[Fact]
	public void TouchPlaysTheClickAndTheSparkleWhereTheScreenWasTouched() {
		World.Start();
		// Press and release come on separate frames; the click and sparkle follow the release.
		EngineHost.SetMouse(new Vector3(100f, 200f, 0f), true);
		EngineHost.Frame();
		EngineHost.SetMouse(new Vector3(100f, 200f, 0f), false);
		EngineHost.Frame();
		Assert.True(Fx.clickPlayer.isPlaying);
		ParticleSystem sparkle = Find<BBScreenTouchEffect>().system;
		Assert.True(sparkle.gameObject.activeSelf);
		Assert.Equal(new Vector3(100f, 200f, 0f), sparkle.transform.localPosition);
	}

	[Fact]
	public void FontTogglerSetsEveryTextBlockInTheDyslexicFontKeptOverARestartAndBackInTheRegularFont() {
		string data = World.Start();
		Tap("Sit with the bard");
		Tap("Menu");
		Tap("Font");
		Assert.Contains("The book is now set in the dyslexic font.", World.Screen());
		Assert.DoesNotContain("] Font", World.Screen());
		Tap("Back to the story");
		Assert.Contains("A bard sits by the river", World.Screen());
		Assert.All(Blocks(), b => Assert.Equal("Dyslexic", b.label.theMesh.font.name));
		Restart(data);
		Assert.NotEmpty(Blocks());
		Assert.All(Blocks(), b => Assert.Equal("Dyslexic", b.label.theMesh.font.name));
		Tap("Menu");
		Tap("Font");
		Assert.Contains("The book is now set in the regular font.", World.Screen());
		Assert.All(Blocks(), b => Assert.Equal("Regular", b.label.theMesh.font.name));
	}

	[Fact]
	public void FirstRunGoesFullScreenAndAChangedScreenSizeRelaysThePageOut() {
		string data = World.Start();
		Assert.True(Screen.fullScreen);
		Assert.Equal("1920x1080", BBConfigManager.instance.stringForKey("currentscreenresolution"));
		// Columns are 0.6 of the screen width: 1152 at 1920 and 614.4 at 1024.
		Assert.All(Blocks(), b => Assert.Equal(0.6f * 1920, b.columnWidth, 1));
		EngineHost.SetScreenSize(1024, 768);
		// Three frames are given for the size change to be noticed.
		EngineHost.Frames(3);
		Assert.Equal("1024x768", BBConfigManager.instance.stringForKey("currentscreenresolution"));
		Assert.All(Blocks(), b => Assert.Equal(0.6f * 1024, b.columnWidth, 1));
		Restart(data);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
	}

	[Fact]
	public void OptionsBarFitsTheScreenAndSnapsInsideTheBottomLeftCorner() {
		World.Start();
		Transform options = Find<SnapToEdge>().transform;
		// Bottom-left is (-width/2, -height/2) plus a 20 margin: (-940, -520) at 1920x1080; the
		// scale is 1080 / 1024 ≈ 1.0547.
		Assert.Equal(new Vector3(-960f + 20f, -540f + 20f, 0f), options.localPosition);
		Assert.Equal(1080f / 1024f, options.localScale.x, 4);
		EngineHost.SetScreenSize(1280, 720);
		EngineHost.Frames(3);
		Assert.Equal(new Vector3(-640f + 20f, -360f + 20f, 0f), options.localPosition);
	}

	[Fact]
	public void PaperShadeAndFrameRefitToANewScreenSize() {
		World.Start();
		EngineHost.SetScreenSize(1024, 768);
		EngineHost.Frames(3);
		Assert.Equal(Vector3.one, Find<BBScreenTouchEffect>().GetComponent<ResolutionAdjustment>().transform.localScale);
		// 1024 / 1536 ≈ 0.6667; below, 768 / 1024 = 0.75.
		Assert.Equal(1024f / 1536f, Find<FillScreenRelative>().transform.localScale.x, 4);
		Assert.Equal(new Vector3(1024f, 768f, 1f), Find<FillScreenStretch>().transform.localScale);
		Assert.Equal(768f / 1024f, Find<FitScreenFEARHack>().transform.localScale.y, 4);
	}

	[Fact]
	public void ResolutionListSetsTheChosenSize() {
		World.Start();
		Read(84);
		string screen = World.Screen();
		Assert.Contains("] 1024x768", screen);
		Assert.Contains("] 1280x720", screen);
		Tap("1280x720");
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.Equal("1280x720", BBConfigManager.instance.stringForKey("currentscreenresolution"));
		Assert.Contains("Through the spyglass", World.Screen());
		Assert.All(Blocks(), b => Assert.Equal(0.6f * 1280, b.columnWidth, 1));
		Screen.fullScreen = false;
		// Full screen was turned off, and this choice restores it at 1920 wide.
		Tap("Take in the whole valley");
		Assert.Equal(1920, Screen.width);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void AtlasIsChosenByTheScreenSizeAndTheVersionSitsAtTheBottomEdge() {
		World.Start();
		BBUIAtlasSwitcher switcher = Find<BBUIAtlasSwitcher>();
		Assert.Same(switcher.sdAtlas, switcher.referenceAtlas.replacement);
		Assert.Equal(-384f + 50f, Find<BBUILableBottomEdgeOfScreen>().transform.localPosition.y);
		World.Fresh();
		// The size is set between Fresh and Boot so the boot sees it.
		EngineHost.SetScreenSize(1920, 1080);
		World.Boot();
		switcher = Find<BBUIAtlasSwitcher>();
		Assert.Same(switcher.hdAtlas, switcher.referenceAtlas.replacement);
	}

	[Fact]
	public void CheckboxesKeepTheirPreferencesOnceTheBootHasCompleted() {
		string data = World.Start();
		Tap("Narration");
		Tap("Lock the screen");
		Assert.Equal(1, PlayerPrefs.GetInt("BBNarrationOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("BBScreenOrientationIsLocked"));
		Restart(data);
		// Every checkbox comes back checked after the restart.
		Assert.All(Object.FindObjectsOfType(typeof(UICheckbox)).Cast<UICheckbox>(), c => Assert.True(c.isChecked));
		Tap("Lock the screen");
		Assert.Equal(0, PlayerPrefs.GetInt("BBScreenOrientationIsLocked"));
	}

	[Fact]
	public void CheatsOnlyObjectsAreGoneWithoutCheats() {
		World.Start();
		Assert.DoesNotContain("Log taps", World.Screen());
		Assert.Null(Find<UIButtonMessageLogger>());
	}

	[Fact]
	public void FreshInstallHasEffectsAndMusicOnNarrationOffAndTheDefaultFontFollowsTheDyslexicChoice() {
		World.Start();
		Assert.Equal(0, PlayerPrefs.GetInt("BBNarrationOn"));
		// No key is stored until a setting changes; the defaults apply without one.
		Assert.False(PlayerPrefs.HasKey("BBSoundEffectsOn"));
		Assert.False(PlayerPrefs.HasKey("BBMusicOn"));
		Assert.Equal("regular", PlayerPrefs.GetString("BBFontSetting"));
		BBFontController fonts = BBFontController.instance;
		fonts.changeFont("dyslexic");
		fonts.changeFont("default");
		// The default font follows the last dyslexic or regular choice, and an unknown name gets
		// the default.
		Assert.Same(fonts.dyslexicFont, fonts.defaultFont);
		Assert.Same(fonts.dyslexicFont, fonts.fontWithName("anything"));
		fonts.changeFont("regular");
		fonts.changeFont("default");
		Assert.Same(fonts.regularFont, fonts.defaultFont);
	}
}
