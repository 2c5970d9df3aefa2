using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class CardTests {

	/// <summary>
	/// Boots play's scenes with the given command-line args and returns the card controller.
	/// </summary>
	static BBTradingCardController Boot(params string[] args) {
		World.Start(args);
		return BBTradingCardController.instance;
	}

	/// <summary>
	/// A card's rarity is the config value under "trading card chance " plus the card ID.
	/// </summary>
	static string Rarity(string cardID) {
		return BBConfigManager.instance.stringForKey("trading card chance " + cardID);
	}

	/// <summary>
	/// The deck maps card ID to count, so two of one card count as 2.
	/// </summary>
	static int DeckSize(BBTradingCardController cards) {
		return cards.cardDeck.Values.Sum();
	}

	[Fact]
	public void OpeningThePacketGainsOneConfiguredCardAndShowsIt() {
		BBTradingCardController cards = Boot();
		Read(50);
		// the card stall's section is laid out by one chain: only the block being filled waits in the staging node
		Assert.Equal(1, BBMasterLayout.instance.stagingNode.transform.childCount);
		Tap("A sealed packet");
		string card = Assert.Single(cards.cardDeck.Keys);
		Assert.Contains(Rarity(card), new[] { "common", "uncommon", "rare", "very rare", "epic rare" });
		Assert.Contains("] " + cards.cardName(card).ToUpper(), World.Screen());
		Assert.DoesNotContain("A sealed packet", World.Screen());

		// A later choice in the same section must not give another card.
		Tap("A crow peeps");
		Assert.Equal(1, DeckSize(cards));
	}

	[Fact]
	public void TheDeckIsSavedLocallyAndInTheCloud() {
		// These tests never create this folder, so there is no newer book to download.
		string[] online = { "-bookURL", new Uri(Path.Combine(Path.GetTempPath(), "gamebook-no-store")).AbsoluteUri + "/" };
		string data = World.Start(online);
		BBTradingCardController.instance.addCardToDeck("03ogre");
		EngineHost.Frames(10);
		Application.Quit();
		// Both copies are read after the quit.
		Assert.Contains("\"03ogre\":1", File.ReadAllText(Path.Combine(data, "tradingcards.txt")));
		Assert.Contains("\"03ogre\":1", File.ReadAllText(Path.Combine(data, "app42", "feardb", "trading_card_decks.json")));

		// A reboot on the same data with no args loads the deck from the local file.
		World.Fresh(data);
		World.Boot();
		Assert.Equal(1, BBTradingCardController.instance.quantityOfCard("03ogre"));

		// With the local file gone, the deck can only come back from the cloud copy.
		File.Delete(Path.Combine(data, "tradingcards.txt"));
		World.Fresh(data);
		BuildTimeConfig.args = online;
		World.Boot();
		Assert.Equal(1, BBTradingCardController.instance.quantityOfCard("03ogre"));
	}

	[Fact]
	public void LuckRaisesTheUpgradeChanceAndIsSpentOnUnwrapping() {
		BBTradingCardController cards = Boot();
		Read(52);
		// 20 luck takes the uncommon chance from 5% to 85%. The taps ask for 31 luck, but the
		// count stops at 0.
		Assert.Contains("Your Luck: 20\nChance of uncommon 5%", World.Screen().Replace("\r", ""));
		Tap("Spend 10 luck");
		Tap("Spend 10 luck");
		Tap("Spend 10 luck");
		Tap("Spend 1 luck");
		Assert.Contains("Your Luck: 0\nChance of uncommon 85%", World.Screen().Replace("\r", ""));

		Tap("Unwrap the card");
		Assert.Equal(0, BBAchievementController.instance.itemQuantity("luck"));
		Assert.Equal(1, DeckSize(cards));
		Assert.DoesNotContain("Unwrap the card", World.Screen());
		Assert.DoesNotContain("A sealed packet", World.Screen());
	}

	[Fact]
	public void KeepingTheShownCardFliesItToTheMenu() {
		BBTradingCardController cards = Boot();
		// The packet's card is shown straight away. Keeping it must hide and empty the card root
		// and switch off the card camera until BBShowClueAnimation.
		cards.gainRandomCard();
		EngineHost.Frames(30);
		Tap("Keep the card");
		Assert.False(cards.tradingCardRoot.activeSelf);
		Assert.Equal(0, cards.tradingCardRoot.transform.childCount);
		Assert.False(cards.cardAnimator.animatedCard.activeSelf);
		Assert.True(cards.cardAnimator.hitEffect.isPlaying);
		Assert.False(cards.tradingCardCamera.enabled);

		BBNotificationServer.instance.postNotification("BBShowClueAnimation");
		Assert.True(cards.cardAnimator.animatedCard.activeSelf);
		Assert.True(cards.tradingCardCamera.enabled);
	}

	[Fact]
	public void AlbumShowsOwnedCardsFaceUpInTwoScrollingRows() {
		BBTradingCardController cards = Boot();
		cards.addCardToDeck("03ogre");
		Tap("Menu");
		Tap("Trading cards");
		// Unowned cards show only their number. The owned 03ogre shows its name before its number
		// 3.
		Assert.Matches(@"\] 1\n.*\] 2\n.*\] GRUB THE OGRE 3\n.*\] 4\n.*\] 5\n", World.Screen().Replace("\r", ""));
		TradingCardPanel album = Find<TradingCardPanel>();
		// Gamepad moves: down goes to the same slot in the second row, and right goes to the next
		// card in the row.
		GamepadSelectionDirection first = album.cardHolder.transform.GetChild(0).GetComponent<GamepadSelectionDirection>();
		Assert.Equal(album.cardHolder2.transform.GetChild(0).gameObject, first.downSelection);
		Assert.Equal(album.cardHolder.transform.GetChild(1).gameObject, first.rightSelection);

		float x = album.cardHolder.transform.localPosition.x;
		GameObject floor = Find<CardScrollDragProxy>().gameObject;
		// The row ends beyond the 100 dragged, so it keeps moving after release, and both rows
		// stay in step.
		floor.SendMessage("OnPress", true);
		floor.SendMessage("OnDrag", new Vector2(100f, 0f));
		floor.SendMessage("OnPress", false);
		EngineHost.Frames(30);
		Assert.True(album.cardHolder.transform.localPosition.x > x + 100f);
		Assert.Equal(album.cardHolder.transform.localPosition, album.cardHolder2.transform.localPosition);

		Tap("Close");
		Assert.Equal(0, album.cardHolder.transform.childCount + album.cardHolder2.transform.childCount);
	}

	[Fact]
	public void ClickingAnAlbumCardOpensItsSectionWithTheCardAndItsCount() {
		BBTradingCardController cards = Boot();
		cards.addCardToDeck("03ogre");
		cards.addCardToDeck("03ogre");
		Tap("Menu");
		Tap("Trading cards");
		Tap("GRUB THE OGRE");
		Assert.Equal(56, BBMasterLayout.instance.currentSectionID);
		Assert.Contains("Grub the Ogre guards the bridge. You own 2 of this card.\nGRUB THE OGRE\n3\n", World.Screen().Replace("\r", ""));
	}

	[Fact]
	public void RarityRollNeverUpgradesAtNoChanceAndAlwaysAtFullChance() {
		BBTradingCardController cards = Boot();
		// A fixed seed keeps the 100000-pick count repeatable.
		UnityEngine.Random.seed = 9;
		int upgraded = 0;
		for (int i = 0; i < 100000; i++) {
			upgraded += Rarity(cards.pickRandomCard("rare", 0)) == "rare" ? 0 : 1;
		}
		// without the upgrade only the rare pick's own 1 in 20 goes higher
		Assert.InRange(upgraded, 4700, 5300);
		// At chance 100 a rare pick must never stay rare.
		for (int i = 0; i < 1000; i++) {
			Assert.NotEqual("rare", Rarity(cards.pickRandomCard("rare", 100)));
		}
	}

	[Fact]
	public void DeckCountsGoUpAndDownAndSkipTheCloudID() {
		BBTradingCardController cards = Boot();
		cards.addCardToDeck("02crow");
		cards.addCardToDeck("02crow");
		Assert.Equal(2, cards.quantityOfCard("02crow"));
		cards.removeCardFromDeck("02crow");
		cards.removeCardFromDeck("02crow");
		// Removing a card that is no longer held leaves the count at 0, and the key stays absent.
		cards.removeCardFromDeck("02crow");
		Assert.Equal(0, cards.quantityOfCard("02crow"));
		Assert.False(cards.cardDeck.ContainsKey("02crow"));

		// Decoded cloud counts are doubles: 3.0 must load as 3. The tcid key holds the cloud ID
		// and must not become a card.
		var cloud = new BBHashTable();
		cloud["05dragon"] = 3.0;
		cloud["tcid"] = "someone";
		cards.loadDeck(cloud);
		Assert.Equal(new[] { "05dragon" }, cards.cardDeck.Keys.ToArray());
		Assert.Equal(3, cards.quantityOfCard("05dragon"));
		// In test mode every card reads as held once.
		cards.testmode = true;
		Assert.Equal(1, cards.quantityOfCard("01ferryman"));
	}

	[Fact]
	public void OnlyTheFirstOfBackToBackVisitsGivesAPacket() {
		Boot();
		Read(50);
		// The prefs keep the section of the last packet. Reading it again straight away gives
		// nothing, but another section in between allows a new packet.
		Assert.Equal(50, PlayerPrefs.GetInt("sectionNumberOfLastTradingCard"));
		Read(50);
		Assert.DoesNotContain("She hands you a packet", World.Screen());
		Read(52);
		Assert.Contains("A packet lies on the altar.", World.Screen());
		Read(50);
		Assert.Contains("She hands you a packet", World.Screen());

		// Autoplay must never be given a packet.
		GamepadController.instance.autoPlayIsActive = true;
		Read(52);
		Assert.DoesNotContain("A packet lies on the altar.", World.Screen());
	}
}
