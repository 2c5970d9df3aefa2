using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static World;

public class CharacterTests {

	/// <summary>
	/// Matches one whole screen line, so "Lantern" fails against "Lantern x2". Escaping keeps "+"
	/// and "?" literal.
	/// </summary>
	static bool Shows(string line) {
		return Regex.IsMatch(World.Screen(), "^" + Regex.Escape(line) + "$", RegexOptions.Multiline);
	}

	/// <summary>
	/// Takes alternating keys and values. An odd count throws on the missing value.
	/// </summary>
	static BBHashTable Tag(params string[] pairs) {
		var tag = new BBHashTable();
		for (int i = 0; i < pairs.Length; i += 2) {
			tag[pairs[i]] = pairs[i + 1];
		}
		return tag;
	}

	[Fact]
	public void PickupShowsInTheInventoryLineAndOpensTheFilteredChoiceLater() {
		World.Start();
		// Without the lantern the choice is filtered out. Picking the lantern up in section 21
		// must bring it back.
		Read(22);
		Assert.DoesNotContain("Light the lantern", World.Screen());
		Assert.False(Shows("Lantern"));
		Read(21);
		Assert.True(Shows("Lantern"));
		Tap("Climb to the loft");
		Assert.Contains("] Light the lantern and climb down", World.Screen());
	}

	[Fact]
	public void AutosavesThroughTheIdleQueueAndResumesAtTheSavedSectionAfterAQuit() {
		string data = World.Start();
		Tap("Walk to the old mill");
		Tap("Go into the hall");
		Tap("Climb to the loft");
		Character.setItem("gold", 5);
		// Losing focus queues the autosave. The 30 frames let the idle queue write it before the
		// file is read.
		BBGameController.instance.SendMessage("OnApplicationFocus", false);
		EngineHost.Frames(30);
		Assert.Contains("\"gameID\":\"gold\"", File.ReadAllText(Path.Combine(data, "autosavev2")));
		Application.Quit();
		World.Fresh(data);
		World.Boot();
		Assert.Contains("The loft is dark. A ladder leads down.", World.Screen());
		Assert.True(Shows("Lantern"));
		Assert.Empty(EngineHost.Errors);
	}

	// Boots on an autosave holding the given tag log.
	static void BootOnLog(string tags) {
		string data = World.Fresh();
		File.WriteAllText(Path.Combine(data, "autosavev2"), tags);
		// The prefs entry names the save file the character loads from.
		PlayerPrefs.SetString("BBCharacterSavePathV2", "autosavev2");
		World.Boot();
	}

	[Fact]
	public void AnEmptyTagLogLoadsAsANewGame() {
		// An empty log must start at section 1 and log no errors.
		BootOnLog("[]");
		Assert.Contains("The road ends at the river.", World.Screen());
		Assert.Equal(1, Character.currentSectionID);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BackOnALoadedLogWithNoSectionYetReplaysTheSectionAndKeepsTheCharacter() {
		// The log holds a pickup but no section. Going back must replay section 1 and keep the 3
		// gold, given as the string "3".
		BootOnLog("[{\"type\":\"ingamePickup\",\"gameID\":\"gold\",\"qty\":\"3\"}]");
		Tap("Back");
		Tap("Go back");
		Assert.Contains("The road ends at the river.", World.Screen());
		Assert.Equal(3, Character.inventoryItemQuantity("gold"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CheatButtonsChangeTheQuantityOnTheInventoryLineAndHideItAtZero() {
		World.Start("-cheats");
		Read(21);
		// The -cheats arg adds the + and - buttons. The quantity goes 1, 2, 1, 0, and at 0 the
		// line is hidden rather than shown as x0.
		Tap("+");
		Assert.True(Shows("Lantern x2"));
		Tap("-");
		Tap("-");
		Assert.False(Shows("Lantern x0"));
		Assert.Equal(0, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void CarriedItemsShowWhenTheSettingsPanelSlidesIn() {
		World.Start();
		Tap("Menu");
		Assert.False(Shows("You carry a lantern"));
		Tap("Close");
		Read(21);
		Tap("Menu");
		Assert.True(Shows("You carry a lantern"));
	}

	[Fact]
	public void HamlometerSettlesOnTheToBeRatingOfTheYorickCountWhileThePanelIsIn() {
		World.Start();
		Character.setItem("Yorick", 50);
		// The long wait lets the menu panel finish sliding in before the lights are watched.
		Tap("Menu", 30 * 25);
		TweenAlpha[] lights = Find<TBonTBHamlometer>().metricLights.ToArray();
		var lit = new bool[lights.Length];
		// Any light that tweens at all in 30 frames counts. For Yorick 50 only the fourth of seven
		// may light.
		for (int frame = 0; frame < 30; frame++) {
			EngineHost.Frame();
			for (int i = 0; i < lights.Length; i++) {
				lit[i] |= lights[i].enabled;
			}
		}
		Assert.Equal(new[] { false, false, false, true, false, false, false }, lit);
	}

	[Fact]
	public void CheckpointListLoadsACheckpointAfterItsAreYouSureSection() {
		World.Start();
		Read(20);
		Tap("Go into the hall");
		Tap("Climb to the loft");
		Tap("Light the lantern and climb down");
		Tap("Menu");
		Tap("Checkpoints");
		Assert.Matches(@"Your checkpoints:\n\[\d+\] Cellar\n\[\d+\] Mill gate\n", World.Screen());
		Tap("Mill gate");
		// A checkpoint loads only after its confirm section. The character is then as it was at
		// that checkpoint, without the lantern.
		Assert.True(Shows("Load the checkpoint Mill gate?"));
		Tap("Yes, load it");
		Assert.Contains("The old mill stands by the water.", World.Screen());
		Assert.Equal(0, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void ShortcutListStartsAFreshCharacterAtTheShortcutSectionAfterItsAreYouSureSection() {
		World.Start();
		Read(21);
		Tap("Menu");
		Tap("Shortcuts");
		Tap("The mill cellar");
		// A shortcut drops the current character: section 23 with an empty inventory.
		Assert.True(Shows("Take the shortcut to The mill cellar? You start afresh there."));
		Tap("Yes, take it");
		Assert.Contains("The cellar floor is rotten.", World.Screen());
		Assert.Equal(0, Character.inventoryItemQuantity("lantern"));
		Assert.Equal(23, Character.currentSectionID);
	}

	[Fact]
	public void UndeathReloadsTheCharacterAtTheDeathpoint() {
		World.Start();
		Read(21);
		Read(23);
		// Gold is set after entering section 23, so reloading at the deathpoint must lose it but
		// keep the lantern.
		Character.setItem("gold", 7);
		Tap("Cross the floor");
		Tap("Page");
		Assert.Contains("The cellar floor is rotten.", World.Screen());
		Assert.Equal(0, Character.inventoryItemQuantity("gold"));
		Assert.Equal(1, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void ReturnFromTheCheckpointListJumpsBackToTheRememberedSection() {
		World.Start();
		Read(21);
		Tap("Menu");
		Tap("Checkpoints");
		// Return keeps the current character and its section.
		Tap("Return to the story");
		Assert.Contains("A lantern hangs by the millstone.", World.Screen());
		Assert.Equal(1, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void ANewGameLogsItsFirstSectionSoTheJumpbackAndBackReturnToIt() {
		World.Start();
		Tap("Menu");
		Tap("Checkpoints");
		Tap("Return to the story");
		Assert.Contains("The road ends at the river.", World.Screen());
		World.Start();
		Tap("Cross the courtyard");
		Tap("Back");
		Tap("Go back");
		Assert.Contains("The road ends at the river.", World.Screen());
		Assert.Equal(1, Character.currentSectionID);
	}

	[Fact]
	public void BackAsksThenReturnsToThePreviousSection() {
		World.Start();
		Tap("Walk to the old mill");
		Tap("Go into the hall");
		Tap("Climb to the loft");
		Tap("Back");
		Assert.True(Shows("Go back to the previous section?"));
		Tap("Go back");
		Assert.Contains("A lantern hangs by the millstone.", World.Screen());
		Assert.Equal(21, Character.currentSectionID);
	}

	[Fact]
	public void SectionStartReplaysTheSectionWithTheCharacterAsItEntered() {
		World.Start();
		Read(21);
		Character.setItem("gold", 4);
		Tap("Menu");
		// The character returns to its state on entering: the 4 gold added later is lost.
		Tap("Section start");
		Assert.Contains("A lantern hangs by the millstone.", World.Screen());
		Assert.Equal(0, Character.inventoryItemQuantity("gold"));
		Assert.Equal(1, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void RestartAsksThenStartsTheBookAtSectionOneWithAFreshCharacter() {
		World.Start();
		Read(21);
		Tap("Menu");
		Tap("Restart the book");
		Assert.True(Shows("Start the book again with a new character?"));
		Tap("Restart", 300);
		Assert.Contains("The road ends at the river.", World.Screen());
		Assert.Equal(0, Character.inventoryItemQuantity("lantern"));
		Assert.Equal(1, Character.currentSectionID);
	}

	[Fact]
	public void FactoryResetClearsSavesAndPrefsAndStartsFresh() {
		string data = World.Start();
		Read(21);
		File.WriteAllText(Path.Combine(data, "step_1"), "[]");
		File.WriteAllText(BBAchievementController.instance.filepath(), "{\"cup\":1}");
		PlayerPrefs.SetString("savedMood", "storm");
		Tap("Menu");
		Tap("Factory reset");
		// The wait covers the reset and the fresh boot. The achievements file may be removed or
		// rewritten, but must not keep "cup".
		Tap("Sounds like fun!", 300);
		Assert.False(File.Exists(Path.Combine(data, "step_1")));
		Assert.DoesNotContain("cup", File.Exists(BBAchievementController.instance.filepath()) ? File.ReadAllText(BBAchievementController.instance.filepath()) : "");
		Assert.Equal("", PlayerPrefs.GetString("savedMood"));
		Assert.Contains("The road ends at the river.", World.Screen());
		Assert.Equal(0, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void BackMenuAndSoundButtonsFollowTheConfig() {
		World.Start();
		Assert.Contains("] Back\n", World.Screen());
		Assert.Contains("] Menu\n", World.Screen());
		// The manager takes the value before the key. The sound toggle ends hidden too with only
		// these two keys set.
		BBConfigManager.instance.addGameConfigEntryForKey("no", "show back button");
		BBConfigManager.instance.addGameConfigEntryForKey("no", "show menu button");
		// Section 20 is read to redraw the page under the new config.
		Read(20);
		Assert.DoesNotContain("] Back\n", World.Screen());
		Assert.DoesNotContain("] Menu\n", World.Screen());
		Assert.False(Find<BBSoundButtonToggle>().target.activeSelf);
	}

	[Fact]
	public void MinAndMaxItemsBoundAQuantity() {
		World.Start();
		// Item IDs ignore case, and min_/max_ items bound the quantity. 50 is capped to 10, and 10
		// - 20 = -10 is raised to 2.
		Character.setItem("max_gold", 10);
		Character.setItem("min_gold", 2);
		Character.setItem("Gold", 50);
		Assert.Equal(10, Character.inventoryItemQuantity("gold"));
		Character.pickupItem("gold", -20);
		Assert.Equal(2, Character.inventoryItemQuantity("gold"));
	}

	[Fact]
	public void TemporaryItemsArePurgedOnATurnButBookItemsAndBoundsStay() {
		World.Start();
		// The torch is not a book item, so a turn purges it. The max_torch bound and the book's
		// lantern stay.
		Character.pickupItem("torch", 1);
		Character.setItem("max_torch", 3);
		Character.pickupItem("lantern", 1);
		Tap("Walk to the old mill");
		Assert.Equal(0, Character.inventoryItemQuantity("torch"));
		Assert.Equal(3, Character.maxForGameID("torch"));
		Assert.Equal(1, Character.inventoryItemQuantity("lantern"));
	}

	[Fact]
	public void ConfigPickupsGoIntoTheTempConfigAcrossSectionsUntilDropped() {
		World.Start();
		// The config pickup must outlive the section change. Dropping it makes the key read null.
		Character.applyTag(Tag("type", "pickupConfig", "configKey", "hall name", "configValue", "Mill hall"));
		Read(20);
		Assert.Equal("Mill hall", BBConfigManager.instance.stringForKey("hall name"));
		Character.applyTag(Tag("type", "dropConfig", "configKey", "hall name"));
		Assert.Null(BBConfigManager.instance.stringForKey("hall name"));
	}

	[Fact]
	public void EqualsAndIfStatementSetItemsFromExpressions() {
		World.Start();
		// The leading space and capital G still set gold to 2 + 3 = 5.
		Character.applyTag(Tag("type", "equals", "expression", " Gold = 2+3"));
		Assert.Equal(5, Character.inventoryItemQuantity("gold"));
		// Each line of then is one assignment, evaluated with gold at 5: lantern = 5 × 2 = 10.
		// With gold > 5 false, else sets key to 0.
		Character.applyTag(Tag("type", "ifStatement", "if", "gold > 4", "then", "key=1\nlantern=gold*2", "else", "key=9"));
		Assert.Equal(new[] { 1, 10 }, new[] { Character.inventoryItemQuantity("key"), Character.inventoryItemQuantity("lantern") });
		Character.applyTag(Tag("type", "ifStatement", "if", "gold > 5", "then", "key=2", "else", "key=0"));
		Assert.Equal(0, Character.inventoryItemQuantity("key"));
	}
}
