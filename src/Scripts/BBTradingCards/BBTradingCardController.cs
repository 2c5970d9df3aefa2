/*
 * Keeps the player's trading cards as a map from card ID to count, stored as JSON in a local file
 * and handed to CloudController on every save. Card IDs and rarities come from config keys that
 * start with "trading card title" and "trading card chance". A random pick starts at a rarity tier
 * and climbs one tier on each 1-in-20 roll. Gaining a card shows it over a half-black blackout and
 * adds it to the deck; holderDidPress tears that display down, and finishAnimatedCard turns the
 * card camera off afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BBTradingCardController : MonoBehaviour {
	public string sparkleSoundName = string.Empty;
	public GameObject tradingCardBack;
	public GameObject tradingCardRoot;
	public GameObject tradingCardRootEffectPrefab;
	public Camera tradingCardCamera;
	public GameObject tradingCardPrefab;
	public GameObject tradingBackPrefab;
	public UIAtlas tradingCardAtlas1;
	public UIAtlas tradingCardAtlas2;
	public bool testmode;

	public GainCardAnimator cardAnimator;

	static private BBTradingCardController sharedInstance = null;
	/// <summary>
	/// Finds the scene's controller on first use and caches it; if none is present it logs and
	/// returns null, so callers get null until one exists.
	/// </summary>
	static public BBTradingCardController instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBTradingCardController)) as BBTradingCardController;
				if (sharedInstance == null) {
					Debug.Log("Could not locate a BBTradingCardController object. You have to have exactly one BBTradingCardController in the scene.");
					return null;
				}
			}
			return sharedInstance;
		}
	}
		
	// card deck for myself, because game center/apple doesn't allow the feature
	public Dictionary<string, int> cardDeck = new Dictionary<string, int>();
	/// <summary>
	/// Cache from chance name to card IDs, filled lazily by cardIdsWithChance and never cleared.
	/// </summary>
	public Dictionary<string, List<string>> cardChances = new Dictionary<string, List<string>>();
	public List<string> allAvailableCardNames = new List<string>();
	
	/// <summary>
	/// Loads the saved deck, hides the card display and builds the sorted list of card IDs; a
	/// second call appends the IDs again, because allAvailableCardNames is not cleared.
	/// </summary>
	public void bootstrap() {
		setupLootTable();
		loadDeckFromLocal();		
		tradingCardRoot.SetActive(false);
		List<string> titleKeys = BBConfigManager.instance.allKeysThatStartWith("trading card title");
		
		for (int i = 0; i < titleKeys.Count; i++) {
			// 19 is the length of "trading card title " including its trailing space, so a key
			// "trading card title Ace" yields "Ace".
			string cardId = titleKeys[i].Substring(19);
			allAvailableCardNames.Add (cardId);
		}
		
		// trading card name list, sort alphabetically
		allAvailableCardNames.Sort();
	}
	
	public string tradingCardFile() {
		return BBSystemHelper.documentFilePath(BBConfigManager.instance.stringForKey("trading card file name"));
	}

	/// <summary>
	/// Always returns true.
	/// </summary>
	public bool needsToLoadDeckFromCloud () {
		return true;

	}
	
	public void loadDeckFromLocal() {
		// If the decoded value is not a BBHashTable, the cast gives null and the current deck is
		// kept as it is.
		BBHashTable cards = BBJSONParser.JsonDecode(BBSystemHelper.stringWithContentsOfFile(tradingCardFile())) as BBHashTable;
		if (cards != null) {
			loadDeck(cards);
		}
	}
	
	public void loadDeck(BBHashTable cards) {
		// Clearing first makes a load replace the deck rather than merge into it.
		cardDeck.Clear();
		List<string> cardKeys = cards.Keys;
		for (int i = 0; i < cardKeys.Count; i++) {
			// must be a rookie mistake
			if (cardKeys[i] == "tcid") {
				// The "tcid" entry is skipped, so it never becomes a card count.
				continue;
			}
			cardDeck[cardKeys[i]] = BBSystemHelper.intFromHashObject(cards[cardKeys[i]]);
		}
	}
		
	/// <summary>
	/// Rebuilds the whole table from cardDeck and writes it both to the local file and to the
	/// cloud; addCardToDeck and removeCardFromDeck call this after every change.
	/// </summary>
	public void saveDeck() {
		BBHashTable deckTable = new BBHashTable();
		foreach (string deckCardId in cardDeck.Keys) {
			deckTable[deckCardId] = cardDeck[deckCardId];
		}
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(deckTable), tradingCardFile());
		// save it in the cloud
		CloudController.instance.saveTradingCardDeck(deckTable);
	}
	
	public void setupLootTable() {
	}
		
	public void collectCard(string cardID) {
		if (cardID == null) {
			return;
		}

		showCardID(cardID);
	}
	
	/// <summary>
	/// Shows a newly gained card: it enables the card camera, plays the sparkle sound, adds the
	/// effect and the card under tradingCardRoot and asks the root to pop out. The card shown here
	/// always has quantity 1, not the deck count.
	/// </summary>
	public void showCardID(string cardID) {
		tradingCardCamera.enabled = true;
		
		tradingCardRoot.SetActive(true);
		BBSoundFX.instance.playSound(sparkleSoundName);

		GameObject goldenCard = NGUITools.AddChild(tradingCardRoot, tradingCardRootEffectPrefab);
		goldenCard.transform.localPosition = tradingCardRootEffectPrefab.transform.localPosition;
		
		BBBlackoutPanel.halfBlack();
		
		// card
		GameObject newCard = NGUITools.AddChild(tradingCardRoot, tradingCardPrefab);
		newCard.SetActive(true);
		
		BBTradingCard newTradingCardScript = newCard.GetComponent<BBTradingCard>();
		newTradingCardScript.setCardID(cardID, 1);
				
		tradingCardRoot.SendMessage("popout", SendMessageOptions.DontRequireReceiver);
	}
	
	// card out the scroll view
	// when tapped, animates into the home page card page
	public GameObject spawnCard(string cardID, GameObject parent, float cardScale) {
		GameObject newCard = NGUITools.AddChild(parent, tradingCardPrefab);
		newCard.SetActive(true);
		newCard.gameObject.transform.localScale = Vector3.one * cardScale;
		BBTradingCard newTradingCardScript = newCard.GetComponent<BBTradingCard>();
				
		// Unlike showCardID, the quantity shown is the deck count, or 1 in testmode.
		newTradingCardScript.setCardID(cardID, quantityOfCard (cardID));
		
		return newCard;
	}
	
	public string pickACard() {
		// Range(0, 20) returns 0 to 19, so 1 roll in 20 moves up a tier. The overall odds are
		// common 95%, uncommon 5% x 95% = 4.75%, rare about 0.24%, and so on down to epic rare.
		int cardChance = UnityEngine.Random.Range(0, 20);
		if (cardChance == 0) {
			return pickUnommonCard();
		} 
		return pickCommonCard();
	}
	
	// looks up the config with all values "trading card chance <name>"
	// looks like: name=>chance
	// returns all the names of the cards with the given chance
	public List<string> cardIdsWithChance(string chance) {
		// The first request for a chance scans every "trading card chance" key and keeps the ones
		// whose value equals the chance; later calls reuse the cached list.
		if (!cardChances.ContainsKey(chance)) {
			List<string> allCardChanceConfigKeys = BBConfigManager.instance.allKeysThatStartWith("trading card chance");
			List<string> newChances = new List<string>();
			
			for (int i = 0; i < allCardChanceConfigKeys.Count; i++) {
				if (BBConfigManager.instance.stringForKey(allCardChanceConfigKeys[i]) == chance) {
					string cardId = allCardChanceConfigKeys[i].Replace("trading card chance ", string.Empty);
					newChances.Add (cardId);
				}
			}
			
			cardChances[chance] = newChances;
		}
		
		return cardChances[chance];
	}
	
	public string pickCommonCard() {
		List<string> commonCards = cardIdsWithChance("common");
		// Each tier's list must be non-empty: Range(0, 0) returns 0, and indexing an empty list
		// throws.
		return commonCards[UnityEngine.Random.Range(0, commonCards.Count)];
	}
	
	public string pickUnommonCard() {
		int cardChance = UnityEngine.Random.Range(0, 20);
		if (cardChance == 0) {
			return pickRareCard();
		}
		List<string> uncommonCards = cardIdsWithChance("uncommon");
		return uncommonCards[UnityEngine.Random.Range(0, uncommonCards.Count)];
	}
	
	public string pickRareCard() {
		int cardChance = UnityEngine.Random.Range(0, 20);
		if (cardChance == 0) {
			return pickVeryRareCard();
		}
		List<string> rareCards = cardIdsWithChance("rare");
		return rareCards[UnityEngine.Random.Range(0, rareCards.Count)];
	}
	
	public string pickVeryRareCard() {
		int cardChance = UnityEngine.Random.Range(0, 20);
		if (cardChance == 0) {
			return pickEpicRareCard();
		}
		List<string> veryRareCards= cardIdsWithChance("very rare");
		return veryRareCards[UnityEngine.Random.Range(0, veryRareCards.Count)];
	}
	
	/// <summary>
	/// Top tier, so there is no further roll.
	/// </summary>
	public string pickEpicRareCard() {
		List<string> epicRareCards = cardIdsWithChance("epic rare");
		return epicRareCards[UnityEngine.Random.Range(0, epicRareCards.Count)];
	}
	
	/// <summary>
	/// Samples 100000 picks and logs one line per card as
	/// "&lt;chance&gt;&gt;&lt;id&gt;:&lt;count&gt;", to check the tier odds in practice.
	/// </summary>
	public void testCards() {
		string consoleMessage = "CHANCES:";
		Dictionary<string, int> chanceStatistics = new Dictionary<string, int>();
		for (int i = 0; i < 100000; i ++) {
			string card = pickACard ();
			if (chanceStatistics.ContainsKey (card)) {
				chanceStatistics[card] = chanceStatistics[card] + 1; 
			} else {
				chanceStatistics[card] = 1;				
			}
		}
		
		foreach (string key in chanceStatistics.Keys) {
			consoleMessage += BBConfigManager.instance.stringForKey("trading card chance " + key) + ">" + key + ":" + chanceStatistics[key] +"\n";
		}
		
		Debug.Log (consoleMessage);
	}
	
	public string pickRandomCard(string rarityLevel, int chance) {
		// With a probability of chance percent, jumps one tier above rarityLevel; for example,
		// chance 25 bumps when the roll is 0 to 24. "epic rare" has no higher tier.
		if (UnityEngine.Random.Range(0, 100) < chance) {
			if (rarityLevel == "common") {
				return pickUnommonCard ();
			}
			if (rarityLevel == "uncommon") {
				return pickRareCard ();
			}
			if (rarityLevel == "rare") {
				return pickVeryRareCard ();
			}
			if (rarityLevel == "very rare") {
				return pickEpicRareCard ();
			}
			if (rarityLevel == "epic rare") {
				return pickEpicRareCard ();
			}
		}
		
		// Each tier's picker still makes its own 1-in-20 climb, so the result can end above
		// rarityLevel; an unknown level falls back to pickACard.
		if (rarityLevel == "common") {
			return pickACard ();
		}
		if (rarityLevel == "uncommon") {
			return pickUnommonCard ();
		}
		if (rarityLevel == "rare") {
			return pickRareCard ();
		}
		if (rarityLevel == "very rare") {
			return pickVeryRareCard ();
		}
		if (rarityLevel == "epic rare") {
			return pickEpicRareCard ();
		}
		return pickACard();
	}
	
	/// <summary>
	/// Shows the picked card, then adds it to the deck, which saves.
	/// </summary>
	public void gainRandomCard(string rarityLevel, int chance) {
		string randomCardId = pickRandomCard(rarityLevel, chance);
		collectCard(randomCardId);
		addCardToDeck(randomCardId);
	}
	
	public void gainRandomCard() {
		string randomCardId = pickACard();
		collectCard(randomCardId);
		addCardToDeck(randomCardId);
	}
	
	/// <summary>
	/// Does nothing for a card not in the deck; when a count reaches 0 the key is removed, so the
	/// deck never holds zero counts.
	/// </summary>
	public void removeCardFromDeck(string cardID) {
		if (!cardDeck.ContainsKey(cardID)) {
			return;
		}
		int quantity = cardDeck[cardID];
		
		quantity--;
		
		if (quantity == 0) {
			cardDeck.Remove(cardID);
		} else {
			cardDeck[cardID] = quantity;
		}
		saveDeck();
	}
	
	/// <summary>
	/// The first copy sets the count to 1, and each add saves immediately.
	/// </summary>
	public void addCardToDeck(string cardID) {
		if (cardDeck.ContainsKey(cardID)) {
			cardDeck[cardID] ++;
		} else {
			cardDeck[cardID] = 1;
		}
		saveDeck();
	}
	
	/// <summary>
	/// Closes the display that showCardID opened: it clears the blackout, destroys every child of
	/// tradingCardRoot, sends popin and hides the root. The scroll-tap notification is posted only
	/// when no gamepad is active, while BBInputDidHappen is always posted.
	/// </summary>
	public void holderDidPress() {
		BBBlackoutPanel.clear();
		
		// empty it out
		foreach (Transform child in tradingCardRoot.transform) {
			Destroy (child.gameObject);
		}
		
		tradingCardRoot.SendMessage("popin", SendMessageOptions.DontRequireReceiver);
		tradingCardRoot.SetActive (false);
		
		if (!GamepadController.instance.gamepadIsActive) {
			BBNotificationServer.instance.postNotification("BBScrollControllerDidRegisterTap");
		}
		BBNotificationServer.instance.postNotification("BBInputDidHappen");
		
		// animateCardWithID ignores its argument and only starts cardAnimator.
		animateCardWithID ("blah");
	}
	
	public string cardName(string cardID) {
		return BBConfigManager.instance.stringForKey("trading card title " + cardID);
	}
	
	// testing function
	public void test() {
		List<string> titleKeys = BBConfigManager.instance.allKeysThatStartWith("trading card title");
		
		// sort the trading card names
		titleKeys.Sort();
		
		for(int i = 0; i < titleKeys.Count; i++) {
			string cardId = titleKeys[i].Substring(19);
			Debug.Log(cardId);	
		}
	}

	/// <summary>
	/// Returns the first of the two atlases that contains the sprite, and falls back to
	/// tradingCardAtlas1 when neither does.
	/// </summary>
	public UIAtlas atlastForSprite(string spriteName) {
		if (tradingCardAtlas1.GetSprite(spriteName) != null) {
			return tradingCardAtlas1;
		} else if (tradingCardAtlas2.GetSprite(spriteName) != null) {
			return tradingCardAtlas2;
		}
		
		return tradingCardAtlas1;
	}
	
	public int quantityOfCard(string cardID) {
		// testmode reports 1 for every card; otherwise a card not in the deck has quantity 0.
		if (testmode) {
			return 1;
		}
		
		if (cardDeck.ContainsKey(cardID)) {
			return cardDeck[cardID];
		} 
		return 0;
	}
		
	public BBTradingCard tradingCardWithID(string cardID) {
		// Instantiated without a parent, unlike the cards created by spawnCard and showCardID.
		GameObject newCard = Instantiate(tradingCardPrefab) as GameObject;
		BBTradingCard newTradingCardScript = newCard.GetComponent<BBTradingCard>();
		newTradingCardScript.setCardID(cardID, quantityOfCard (cardID));
		
		return newTradingCardScript;
	}

	public void animateCardWithID(string cardID) {
		cardAnimator.startAnimation();
	}

	public void finishAnimatedCard() {
		// Disables the camera that showCardID enabled.
		tradingCardCamera.enabled = false;
	}
}
