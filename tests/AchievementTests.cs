using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;
using static World;

/// <summary>
/// Covers the achievement flow through the book's sections: popups, kept counts, the panel, toasts,
/// the zoom viewer and Steam.
/// </summary>
public class AchievementTests {

	// Boots play's scenes with the given command line; the Steam client keeps nothing from an earlier test.
	static BBAchievementController Boot(params string[] args) {
		SteamAPI.Shutdown();
		SteamUserStats.stats.Clear();
		SteamUserStats.achievements.Clear();
		World.Start(args);
		return BBAchievementController.instance;
	}

	/// <summary>
	/// Without an expression the key is left out rather than set to null.
	/// </summary>
	static BBHashTable Record(string gameID, string expression) {
		var record = new BBHashTable();
		record["gameID"] = gameID;
		if (expression != null) {
			record["expression"] = expression;
		}
		return record;
	}

	[Fact]
	public void MeetingTheExpressionShowsThePopupOnceAndCountsIt() {
		BBAchievementController achievements = Boot();
		Read(41);
		Assert.Contains("Achievement unlocked: Champion - You lifted the silver cup.", World.Screen());
		Assert.Equal(1, achievements.itemQuantity("champion_hasgained"));

		BBGameController.instance.resetCharacter();
		Read(41);
		Assert.DoesNotContain("Achievement unlocked", World.Screen());
		Assert.Equal(1, achievements.itemQuantity("champion_hasgained"));
		Assert.Equal(2, achievements.itemQuantity("cup"));
	}

	[Fact]
	public void TheCountSurvivesARestart() {
		Boot();
		Read(41);
		Read(40);
		World.Fresh(EngineHost.DataPath);
		World.Boot();
		// The count shown after the reboot can only come from what the first run saved: one cup.
		Read(40);
		Assert.Contains("Cups lifted in all your readings: 1", World.Screen());
		Assert.True(BBAchievementController.instance.hasGainAchievementID("champion"));
	}

	[Fact]
	public void BadgeShowsTheIconAndTheBlockTheGainedText() {
		Boot();
		Read(41);
		Assert.Equal("cup", Find<BBInlineAchievement>().achievementIcon.spriteName);

		// A book whose defaultAchievement prefab is the text block names the achievement in the chunk.
		GameObject prefab = EngineHost.Prefab("defaultAchievement");
		BBAchievementBlock block = prefab.AddComponent<BBAchievementBlock>();
		GameObject text = new GameObject("Text");
		text.transform.parent = prefab.transform;
		text.AddComponent<MeshRenderer>();
		block.label = text.AddComponent<BBTextMeshWordWrap>();
		block.label.theMesh = text.AddComponent<TextMesh>();
		block.label.wrapWidth = 400f;
		block.achievementSprite = prefab.AddComponent<UISprite>();
		BBMasterPrefabHandler handler = BBMasterPrefabHandler.instance;
		// Replaces the stock prefab in its slot, so the achievement tag below is built from this
		// block.
		handler.prefabs[System.Array.FindIndex(handler.prefabs, p => p.name == "defaultAchievement")] = prefab;
		// <insert> in the "achievement gained" text becomes the achievement's description, as the
		// assert below expects.
		BBConfigManager.instance.addTempConfigValueForKey("Well done: <insert>", "achievement gained");
		BBMasterLayout.instance.startInjectionList();
		BBMasterLayout.instance.addInjectionTag("p", null);
		BBMasterLayout.instance.addInjectionTag("achievement", "collector");
		BBMasterLayout.instance.injectTags();
		EngineHost.Frames(60);
		Assert.Contains("Well done: You lifted the cup three times.", World.Screen());
		// The block takes the achievement's sprite (cups.png), while the inline badge above shows
		// the item icon "cup".
		Assert.Equal("cups.png", Find<BBAchievementBlock>().achievementSprite.spriteName);
	}

	[Fact]
	public void PanelListsGainedAndLockedCardsAndAGainedCardOpensItsSection() {
		Boot();
		Read(41);
		Tap("Menu");
		Tap("Achievements");
		// Gained cards show number and title; locked card 2 shows only its number.
		Assert.Matches(@"\] 1 Champion\n.*\] 2\n", World.Screen().Replace("\r", ""));

		// Card 2 is still locked, yet tapping it turns to section 41.
		Tap("2");
		Assert.Equal(41, BBMasterLayout.instance.currentSectionID);
		Tap("1 Champion");
		Assert.Contains("Achievement: Champion - You lifted the silver cup.", World.Screen());
		Assert.Equal(46, BBMasterLayout.instance.currentSectionID);
	}

	[Fact]
	public void ToastsShowOneAfterAnother() {
		Boot();
		BBAchievementPopupController toast = Find<BBAchievementPopupController>();
		toast.showAchievementWithID("champion");
		toast.showAchievementWithID("collector");
		EngineHost.Frames(30);
		Assert.Equal("You lifted the silver cup.", toast.theText.theMesh.text);
		Assert.Equal("cup.png", toast.theSprite.spriteName);
		Assert.Equal(Vector3.zero, toast.thePanel.transform.localPosition);

		EngineHost.Frames(150);
		Assert.Equal("You lifted the cup three times.", toast.theText.theMesh.text);
		Assert.Equal(Vector3.zero, toast.thePanel.transform.localPosition);
		EngineHost.Frames(180);
		Assert.Equal(toast.thePanel.parkingSpot, toast.thePanel.transform.localPosition);
	}

	[Fact]
	public void AGalleryCardOpensTheZoomViewerWhichClosesToItsSection() {
		Boot();
		Tap("Menu");
		Tap("Gallery");
		Tap("Gallery picture");
		Assert.DoesNotContain("Close the picture", World.Screen());
		Tap("Close");

		Read(42);
		Tap("Menu");
		Tap("Gallery");
		Tap("Gallery picture");
		ZoomImagePanel zoom = Find<ZoomImagePanel>();
		Assert.Equal("keepmap", zoom.theImage.mainTexture.name);
		Assert.True(zoom.GetComponent<BBPanelMover>().panelIsShowing);
		Read(1);
		Tap("Close the picture");
		Assert.Equal(42, BBMasterLayout.instance.currentSectionID);
		Assert.False(zoom.GetComponent<BBPanelMover>().panelIsShowing);
	}

	[Fact]
	public void AnInlineImageOpensTheZoomViewerWhichClosesToTheSameSection() {
		Boot();
		Read(41);
		// Zooming needs "allow image zooming" set to yes.
		BBConfigManager.instance.addTempConfigValueForKey("yes", "allow image zooming");
		Find<BBInlineAchievement>().openImage();
		EngineHost.Frames(30);
		ZoomImagePanel zoom = Find<ZoomImagePanel>();
		Assert.Equal("badge", zoom.theImage.mainTexture.name);
		Tap("Close the picture");
		Assert.False(zoom.GetComponent<BBPanelMover>().panelIsShowing);
		Assert.Contains("You lift the silver cup.", World.Screen());
		Assert.Equal(41, BBMasterLayout.instance.currentSectionID);
	}

	[Fact]
	public void WithSteamTheAchievementAndTheStatAreSetAndKeptAcrossARestart() {
		// Steam gets the achievement and the cup stat within 180 frames. After a restart with
		// Steam emptied, the local count (1) is still read and champion is sent again.
		Boot("-config", "steamworksIsAvailable=1", "-steamClient");
		Read(41);
		EngineHost.Frames(180);
		Assert.Contains("champion", SteamUserStats.achievements);
		Assert.Equal(1, SteamUserStats.stats["cup"]);

		Application.Quit();
		SteamAPI.Shutdown();
		SteamUserStats.stats.Clear();
		SteamUserStats.achievements.Clear();
		World.Fresh(EngineHost.DataPath);
		// World.Boot takes no arguments, so the command line is set here.
		BuildTimeConfig.args = new[] { "-config", "steamworksIsAvailable=1", "-steamClient" };
		World.Boot();
		Read(40);
		Assert.Contains("Cups lifted in all your readings: 1", World.Screen());
		Assert.Contains("champion", SteamUserStats.achievements);
	}

	[Fact]
	public void WithoutSteamTheGameGoesOn() {
		// With no Steam client, whether or not the config asks for Steam, the popup still shows
		// and nothing reaches Steam. Only the run that asks for Steam logs an error.
		foreach (string[] args in new[] { new string[0], new[] { "-config", "steamworksIsAvailable=1" } }) {
			Boot(args);
			Read(41);
			Assert.False(BBSteamController.instance.steamIsAvailable);
			Assert.Contains("Achievement unlocked: Champion", World.Screen());
			Assert.Empty(SteamUserStats.achievements);
			Assert.Equal(args.Length > 0 ? 1 : 0, EngineHost.Errors.Count);
		}
	}

	[Fact]
	public void SteamAndTheLocalCountsAreJoinedAtStart() {
		World.Fresh();
		File.WriteAllText(Path.Combine(EngineHost.DataPath, "ga.achievementAllItems"), "{\"champion_hasgained\": 1, \"cup\": 1}");
		SteamAPI.Shutdown();
		File.WriteAllText(Path.Combine(EngineHost.DataPath, "SteamUserStats.json"), "{\"stats\": {\"cup\": 3}, \"achievements\": [\"collector\"]}");
		BuildTimeConfig.args = new[] { "-config", "steamworksIsAvailable=1", "-steamClient" };
		World.Boot();
		BBAchievementController achievements = BBAchievementController.instance;
		Assert.Contains("champion", SteamUserStats.achievements);
		Assert.True(achievements.hasGainAchievementID("collector"));
		Assert.DoesNotContain("Achievement unlocked", World.Screen());
		Assert.Equal(3, achievements.itemQuantity("cup"));
	}

	[Fact]
	public void ExpressionsCountItemsInAnyCase() {
		BBAchievementController achievements = Boot();
		achievements.setItemQuantity("Cup", 2);
		Assert.True(achievements.didGainAchievement(Record("a", "cup >= 2 and not gold")));
		Assert.False(achievements.didGainAchievement(Record("b", "CUP > 2")));
		Assert.False(achievements.didGainAchievement(Record("c", null)));
		Assert.False(achievements.didGainAchievement(Record("d", "cup >=")));
		achievements.setItemQuantity("e", 1);
		// Expression "0" gains for record "E" once item "e" holds 1.
		Assert.True(achievements.didGainAchievement(Record("E", "0")));
	}

	[Fact]
	public void CountsAddUpAndNamesSplitIntoTitleAndDescription() {
		BBAchievementController achievements = Boot();
		achievements.incrementItem("Luck", 3);
		achievements.incrementItem("luck", -1);
		Assert.Equal(2, achievements.itemQuantity("LUCK"));
		Assert.Equal(0, achievements.itemQuantity("nothing"));
		Assert.Empty(achievements.collectedItemsOfType("gallery"));
		achievements.pickupImageWithID("keepmap");
		Assert.Single(achievements.collectedItemsOfType("gallery"));

		Assert.Equal("Champion", achievements.titleForID("champion"));
		Assert.Equal("You lifted the silver cup.", achievements.descriptionForID("Champion"));
		Assert.Equal("Map of the keep", achievements.descriptionForID("keepmap"));
		Assert.Equal("blerg: there has been an error.", achievements.titleForID("nothing"));
	}
}
