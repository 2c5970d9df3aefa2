using System.IO;
using UnityEngine;
using Xunit;
using static World;

public class ReadingTests {

	/// <summary>
	/// Starts a world, puts the given chunks in place of the section's own and reads it; section 19
	/// unless another is given.
	/// </summary>
	static void Read(string chunks, int sectionID = 19) {
		World.Start();
		// Every single quote becomes a double quote so the JSON can be written without escapes; a
		// chunk's text therefore can't hold an apostrophe.
		BBBookController.instance.book.masterTable["section_" + sectionID] = BBJSONParser.JsonDecode(chunks.Replace('\'', '"'));
		World.Read(sectionID);
	}

	[Fact]
	public void ReadsSectionOneAndTurnsToTheChosenSection() {
		World.Start();
		string screen = World.Screen();
		Assert.Contains("The road ends at the river. An old keep stands on the far bank.\nWhere will you go?", screen);
		Assert.Contains("] Search the guardhouse", screen);
		Assert.DoesNotContain("Unlock the tower", screen);
		Tap("Search the guardhouse");
		screen = World.Screen();
		Assert.Contains("Under a bench you find an iron key.", screen);
		Assert.DoesNotContain("The road ends", screen);
		Tap("Back to the gate");
		Tap("Unlock the tower");
		screen = World.Screen();
		Assert.Contains("From the top of the tower you see the sea.", screen);
		Assert.DoesNotContain("The key turns.", screen);
	}

	[Fact]
	public void FilterExpressionsReadItemsAndConfigAndSkipToTheNextFilter() {
		// With no gold held, 'f' gold hides b and the failing filter hides c. 'f' none lets d
		// through, and the next 'f' gold hides e, so each filter rules only up to the next one.
		Read("[{'type':'t','value':'a'},{'type':'f','value':'gold'},{'type':'t','value':'b'},{'type':'filter','value':'key & lamps > 2'},{'type':'t','value':'c'},{'type':'f','value':'none'},{'type':'t','value':'d'},{'type':'f','value':'gold'},{'type':'t','value':'e'}]");
		Assert.Contains("\na d\n", World.Screen());
		// Reading the chunks leaves nothing queued for idle frames.
		Assert.Empty(IdleWorkQueue.instance.workQueue);
		Character.setItem("key", 1);
		BBConfigManager.instance.addTempConfigValueForKey("3", "lamps");
		Assert.Equal(1, BBFilter.evaluateString("key & lamps > 2"));
		// key is 1, lamps 3 and gold 0, so (1 + 3) * 1 = 4.
		Assert.Equal(4, BBFilter.evaluateString("(key + lamps) * (not gold)"));
		Assert.Equal(0, BBFilter.evaluateString("key & gold | !key"));
		// A broken expression evaluates to 0, not an error.
		Assert.Equal(0, BBFilter.evaluateString("key &"));
		// With no gold held, 'gold' checks true and 'None' false. In the run above, 'gold' hid its
		// text and 'none' let the next through.
		Assert.False(BBFilter.checkFilter(new BBHashTable { { "value", "None" } }));
		Assert.True(BBFilter.checkFilter(new BBHashTable { { "value", "gold" } }));
	}

	[Fact]
	public void DiceRollIntoTheCharacter() {
		// 3d1+2 is always 3 * 1 + 2 = 5, d4-1 lands in 0..3, and a chunk with no dice sets 0.
		Read("[{'type':'randomValue','gameID':'gold','dice':'3d1+2'},{'type':'randomValue','gameID':'key','dice':'d4-1'},{'type':'randomValue','gameID':'lamps'}]");
		Assert.Equal(5, Character.inventoryItemQuantity("gold"));
		Assert.InRange(Character.inventoryItemQuantity("key"), 0, 3);
		Assert.Equal(0, Character.inventoryItemQuantity("lamps"));
		for (int i = 0; i < 200; i++) {
			// Two six-sided dice less one give 2 - 1 = 1 up to 12 - 1 = 11; 200 rolls probe both
			// ends.
			Assert.InRange(BBRandomRoller.rollWithDice("2d6 - 1"), 1, 11);
		}
		// An unparseable dice string rolls 0.
		Assert.Equal(0, BBRandomRoller.rollWithDice("2x6"));
	}

	[Fact]
	public void WaitsHoldTheChunksThatFollowInOrder() {
		// Each wait holds every chunk after it, including the included section's text and the
		// option, until it is released.
		Read("[{'type':'t','value':'one'},{'type':'openURL','value':'https://example.com'},{'type':'wft'},{'type':'t','value':'two'},{'type':'includeSection','value':10},{'type':'waitForTime','value':'10'},{'type':'p'},{'type':'dynamicOption','value':'Pull the lever'},{'type':'waitForAction'},{'type':'t','value':'three'}]");
		Assert.Contains("one", World.Screen());
		Assert.DoesNotContain("two", World.Screen());
		Tap("Page");
		Assert.Contains("two\nSomewhere a bell tolls.", World.Screen());
		// The timed wait still holds the option after the tap's frames.
		Assert.DoesNotContain("Pull the lever", World.Screen());
		// These frames let the timed wait run out. The option then shows, but "three" stays held
		// until the option is tapped.
		EngineHost.Frames(180);
		Assert.DoesNotContain("three", World.Screen());
		Tap("Pull the lever");
		// Carriage returns are dropped so the line ends compare the same everywhere.
		Assert.EndsWith("Pull the lever\nthree\n", World.Screen().Replace("\r", ""));
	}

	[Fact]
	public void SkipToTheEndTapsThroughTheWaitsOfThisSectionOnly() {
		Read("[{'type':'t','value':'one'},{'type':'wft'},{'type':'t','value':'two'},{'type':'wft'},{'type':'t','value':'three'}]");
		BBMasterLayout.instance.goToSectionEnd();
		EngineHost.Frames(30);
		Assert.Contains("one\ntwo\nthree", World.Screen());
		// The taps must stop at this section's end; the next section's "A crow" must not be tapped
		// into view.
		World.Read(2);
		Assert.DoesNotContain("A crow", World.Screen());

		// a filtered-out text and an included section: the taps still stop at this section's end
		BBBookController.instance.book.masterTable["section_18"] = BBJSONParser.JsonDecode("[{'type':'t','value':'bell'}]".Replace('\'', '"'));
		// Only the two wft chunks count as waits here; the hidden text and the included section
		// add none.
		BBBookController.instance.book.masterTable["section_17"] = BBJSONParser.JsonDecode("[{'type':'t','value':'one'},{'type':'wft'},{'type':'f','value':'gold'},{'type':'t','value':'hidden'},{'type':'f','value':'none'},{'type':'includeSection','value':18},{'type':'wft'},{'type':'t','value':'two'}]".Replace('\'', '"'));
		World.Read(17);
		BBMasterLayout.instance.goToSectionEnd();
		EngineHost.Frames(30);
		Assert.Contains("one\nbell\ntwo", World.Screen());
		World.Read(2);
		Assert.DoesNotContain("A crow", World.Screen());
	}

	[Fact]
	public void NamedSectionsAreIncludedWhenTheirExpressionHolds() {
		Read("[{'type':'t','value':'start'},{'type':'ins','value':'farewell','expression':'key'},{'type':'includeNamedSection','value':'farewell'},{'type':'t','value':'end'}]");
		// Without the key the farewell shows once. With it, it shows twice, so the expression
		// rules one showing and the include shows it either way.
		Assert.Contains("start\nThe keeper bows you out. end", World.Screen());
		Character.setItem("key", 1);
		World.Read(19);
		Assert.Contains("start\nThe keeper bows you out.\nThe keeper bows you out. end", World.Screen());
	}

	[Fact]
	public void ConfigChunksSetTemporaryEntriesUntilTheNextSection() {
		// "Hall Name" is read back as "hall name", so keys match in any case. Each block line is
		// "[value] key"; a line without brackets sets nothing asserted here.
		Read("[{'type':'config','configKey':'Hall Name','configValue':'Hall of Dice'},{'type':'configBlock','value':'[Lady Luck] hall keeper\\n[2] lamps\\nno brackets'},{'type':'t','value':'The'},{'type':'showConfig','value':'hall name'}]");
		Assert.Contains("The Hall of Dice", World.Screen());
		Assert.Equal("Lady Luck", BBConfigManager.instance.stringForKey("hall keeper"));
		Assert.Equal(2, BBConfigManager.instance.intForKey("lamps"));
		// Temporary entries are gone once another section is read.
		World.Read(1);
		Assert.Null(BBConfigManager.instance.stringForKey("hall name"));
	}

	[Fact]
	public void MoreToComeShowsUntilThePageClearsAndAMeleeChoiceTurns() {
		World.Start();
		Tap("Rest at the inn");
		Assert.Contains("(more: tap the page)", World.Screen());
		Tap("Page");
		Assert.DoesNotContain("The inn is warm", World.Screen());
		Assert.DoesNotContain("(more: tap the page)", World.Screen());
		Assert.NotNull(World.Find<BBMeleeOptionBlock>());
		Tap("Duck and punch back");
		Assert.Contains("He drops like a sack of flour.", World.Screen());
	}

	[Fact]
	public void ContinueNagShowsTheConfiguredVariantAfterIdleSecondsUntilATap() {
		World.Start();
		Tap("Rest at the inn");
		Assert.DoesNotContain("to go on.", World.Screen());
		// Tap already ran 150 frames without the nag, so it appears between 150 and 300 idle
		// frames.
		EngineHost.Frames(150);
		Assert.Contains("Click the page to go on.", World.Screen());
		Assert.DoesNotContain("Tap the page to go on.", World.Screen());
		Tap("Page");
		Assert.DoesNotContain("to go on.", World.Screen());
	}

	[Fact]
	public void ABookThatNamesOnlyItsImagesFolderFindsItsPictureInTheHighResolutionFolder() {
		// The book is edited in a copy so the shipped resources stay untouched.
		string shipped = Program.FindResources(), resources = Path.Combine(Path.GetTempPath(), "gamebook-resources-" + System.Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(resources, Path.GetRelativePath(shipped, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		var encoder = new JPGEncoder(new Texture2D(3, 2), 90);
		encoder.doEncoding();
		// Only the high-resolution folder gets the picture, while the book names the plain images
		// folder.
		Directory.CreateDirectory(Path.Combine(resources, "GAML", "mainBookImagesHIGH"));
		File.WriteAllBytes(Path.Combine(resources, "GAML", "mainBookImagesHIGH", "keepmap.jpg"), encoder.GetBytes());
		string bookPath = Path.Combine(resources, "GAML", "mainBook.txt");
		var book = BBJSONParser.JsonDecode(File.ReadAllText(bookPath)) as BBHashTable;
		(book["engineConfig"] as BBHashTable)["book images directory"] = "GAML/mainBookImages/";
		(book["engineConfig"] as BBHashTable)["image size keepmap"] = "{3,2}";
		File.WriteAllText(bookPath, BBJSONParser.JsonEncode(book));
		// Fresh points ResourcesPath back at the shipped folder, so the copy is set after it and
		// before Boot.
		World.Fresh();
		EngineHost.ResourcesPath = resources;
		World.Boot();
		World.Read(42);
		var images = (BBInlineImage[])Object.FindObjectsOfType(typeof(BBInlineImage));
		Texture picture = System.Array.Find(images, image => image.imageName == "keepmap").widget.mainTexture;
		Assert.Equal("keepmap", picture.name);
		Assert.Equal(3, picture.width);
		// Only reached when the asserts pass.
		Directory.Delete(resources, true);
	}

	[Fact]
	public void BlocksLayOutWhenTheirQuadHasNoGradientOrTheImageNoWidget() {
		World.Start();
		BBMasterPrefabHandler prefabs = BBMasterPrefabHandler.instance;
		// The gradients are taken off the prefabs before any section is laid out, so the new
		// blocks come without them.
		Object.Destroy(prefabs.prefabWithName("DefaultText").GetComponent<BBTextBlock>().quad.GetComponent<BBGradientQuad>());
		Object.Destroy(prefabs.prefabWithName("BigFirstText").GetComponent<BBTextBlockBigFirst>().quad.GetComponent<BBGradientQuad>());
		prefabs.prefabWithName("DefaultImage").GetComponent<BBInlineImage>().widget = null;
		World.Read(7);
		// The first letter is missing from the text because the drop cap shows it.
		Assert.Contains("own at the landing the river runs wide and brown.\n", World.Screen());
		Assert.Contains("The ferryman waves you aboard.\n", World.Screen());
		World.Read(42);
		Assert.Contains("An old map of the keep hangs on the wall.\n[6] Back to the hall", World.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FerrySectionsShowSpeechBadgesInsertsAndPromptAndLayOutTheirImages() {
		World.Start();
		Character.setItem("key", 1);
		Tap("Walk down to the ferry");
		// The drop cap "D" is a sprite; the badges' "+3" and "-1" are sign and digit sprites.
		Assert.Contains("own at the landing the river runs wide and brown.\nCrossing costs a coin, friend.\nI have 0 gold.\nThe ferryman eyes your iron key.\n", World.Screen());
		Tap("Step aboard");
		EngineHost.Frames(60);
		Assert.Contains("three gold.\nA gull snatches one coin.\nMeanwhile, on the far bank, a lantern is lit.\nSPLASH!\n", World.Screen());
		var badges = (BBInlineBonus[])Object.FindObjectsOfType(typeof(BBInlineBonus));
		// The order follows how the badges are found.
		Assert.Equal(new[] { "value_plus_3", "value_minus_1" }, System.Array.ConvertAll(badges, b => b.bonusValue.spriteName));
		Assert.Equal(1, badges[0].particleParent.childCount);
		Tap("Climb the far bank");
		EngineHost.Frames(300);
		Assert.Matches("A street painter sketches you:\n(What now|Which way), Traveller\\?\n", World.Screen());
		Assert.Equal("head5", ((BBAvatarImage)Object.FindObjectOfType(typeof(BBAvatarImage))).head.spriteName);
		// 540 within one decimal place.
		Assert.Equal(540f, ((BBBlockDrifter)Object.FindObjectOfType(typeof(BBBlockDrifter))).transform.localPosition.x, 1);
		Assert.Empty(EngineHost.Errors);
	}
}
