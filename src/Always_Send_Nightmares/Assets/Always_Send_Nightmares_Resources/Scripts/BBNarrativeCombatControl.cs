/*
 * Runs one round of a text-based fight as a layout prefab. On start it zeroes the combat result
 * items and subscribes to option presses and section changes. It then queues tags for mood, music,
 * health bars, a location image and three difficulty choices. Each choice fills its own dictionary
 * with the placeholder values its text used, and a press resolves through performMeleeAction using
 * that same dictionary. That call narrates the player's attack, the enemy's reply and the win,
 * lose or draw checks. If the fight goes on, it injects a new narrativeCombat record with
 * roundCount+1 and destroys its own content area, so every round is a fresh instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BBNarrativeCombatControl : BBBelreLinPrefab {
	
	/// <summary>
	/// Receives layout tags forwarded by performActionOnPrefabWithChunk.
	/// </summary>
	protected BBTextBuilder rawContent = new BBTextBuilder();
	public int roundCount;
	/// <summary>
	/// Set by the first performMeleeAction call, so any later press in the same round is ignored.
	/// </summary>
	private bool oneShot;
	/// <summary>
	/// Values already returned by randomizedTemplateContentForKey in this instance. Only the key
	/// matters; the stored 1 is never read here.
	/// </summary>
	private Dictionary<string, int> dontReuseMe = new Dictionary<string, int>();
	
	/// <summary>
	/// One dictionary per difficulty. injectTemplatedChoice fills it at start, the matching press
	/// reads it back, and performMeleeAction then clears it and reuses it for the enemy's turn.
	/// </summary>
	private Dictionary<string, string> combatOptionsEasy = new Dictionary<string, string>();
	private Dictionary<string, string> combatOptionsMedium = new Dictionary<string, string>();
	private Dictionary<string, string> combatOptionsHard = new Dictionary<string, string>();
	
	public override void prefabShouldStart(BBHashTable linkRecord) {
		// Reset at the start of every round. The outcome checks add one of these items only when
		// the fight ends.
		BBGameController.instance.character.setItem("combatWIN", 0);
		BBGameController.instance.character.setItem("combatLOSE", 0);
		BBGameController.instance.character.setItem("combatDRAW", 0);
		
		// BBOptionBlockDidPress arrives from BBOptionBlock.OnClick with the pressed block as its
		// object.
		BBNotificationServer.instance.addObserver(gameObject, "BBOptionBlockDidPress");
		BBNotificationServer.instance.addObserver(gameObject, "BBSectionWillChange");
		
		// Everything queued from here on is flushed by the injectTags call at the end of this
		// method.
		BBMasterLayout.instance.startInjectionList();
		injectBreak();
		injectMood("combat");
		BBMasterLayout.instance.addInjectionTag("music", "combat");
	
		// Without a roundCount entry the field keeps its serialized value.
		if (linkRecord["roundCount"] != null) {
			roundCount = BBSystemHelper.intFromHashObject(linkRecord["roundCount"]);
	
		}
	
		gameObject.name = "narative combat round "+roundCount;
		// With infinite scroll off, earlier content is moved out before this round is laid out.
		if (BBConfigManager.instance.boolForKey("combat infinite scroll") == false) {
			BBMasterLayout.instance.addInjectionTag("moveOutEverything", string.Empty);
			injectBreak();
			
		}
		// Inject player health
		BBMasterLayout.instance.addInjectionTag("playerHealth", string.Empty);
		injectBreak();
	
		// Inject image field
		BBMasterLayout.instance.addInjectionTag("location", randomizedContentForKey("combat persistent image"));
		injectBreak();
		
		// Inject Enemy Health
		BBMasterLayout.instance.addInjectionTag("enemyHealth", string.Empty);
		
		// All three choices share one templateKey rule but draw separately, so each can get a
		// different template ID.
		injectTemplatedChoice(templateKey("easy"), "easy", combatOptionsEasy);
		injectTemplatedChoice(templateKey("medium"), "medium", combatOptionsMedium);
		injectTemplatedChoice(templateKey("hard"), "hard", combatOptionsHard);
		
		BBMasterLayout.instance.addInjectionTag("waitForAction", string.Empty);
		
		BBMasterLayout.instance.injectTags();
	}
	
	/// <summary>
	/// Keys with a leading underscore are bookkeeping. _difficulty later picks the skill bonus and
	/// damage, and _templateID builds the action, hit and miss keys. Example: ID "basic attack"
	/// with difficulty "easy" reads "basic attack choice" (or its a–e variants) and appends the
	/// config text for "template easy".
	/// </summary>
	public void injectTemplatedChoice(string templateID, string difficulty, Dictionary<string, string> options) {
		options.Clear();
		options["_difficulty"] = difficulty;
		options["_templateID"] = templateID;
		options["enemyname"] = BBGameController.instance.currentEnemyName;
		string rawTemplate = randomizedContentForKey(templateID+" choice");
		string replaced = fillTemplate(rawTemplate, options);
		replaced = replaced + " " + BBConfigManager.instance.stringForKey("template "+difficulty);
		
		injectBreak();
		injectOptionBlock(replaced, difficulty);
	}

	/// <summary>
	/// Replaces each &lt;key&gt; with options[key]. A key not yet present is drawn from the comma
	/// list at "template key" and stored, so later texts filled with the same dictionary reuse that
	/// word. Example: "grab the &lt;weapon&gt;" with no weapon entry stores a pick such as "club"
	/// and returns "Grab the club". The scan walks the unchanged source, so a "&lt;" inside an
	/// inserted value is not treated as a new tag.
	/// </summary>
	public string fillTemplate(string sourceContent, Dictionary<string, string> options) {
		string newContent = sourceContent;
		string key = string.Empty;
		bool inTag = false;
		for (int i = 0; i < sourceContent.Length; i++) {
			if (sourceContent[i] == '<') {
				key = string.Empty;
				inTag = true;
			} else if (sourceContent[i] == '>') {
				if (options.ContainsKey(key) == false) {
					options[key] = randomizedTemplateContentForKey("template "+key);
				} 
				// Replace swaps every occurrence at once, so a key used twice gets the same value
				// both times.
				newContent = newContent.Replace("<"+key+">", options[key]);
				inTag = false;			
			} else if (inTag) {
				key = key + sourceContent[i];
			} else {
				// do nothig
			} 
		}
		// One article is computed for the whole text, from the first ']' only, and applied to
		// every "[an]".
		string aan = aOrAn(newContent);
		if (aan.Length > 0) {
			newContent = newContent.Replace("[an]", aan);
		}
		// Capitalizes the first character after all substitutions.
		newContent = newContent.Substring(0, 1).ToUpper()+newContent.Substring(1);
		return newContent;
	}
	
	/// <summary>
	/// Reads the character two places after the first ']', which is the first letter of the next
	/// word when the text reads "[an] word". Returns an empty string when there is no ']', which
	/// leaves the text untouched.
	/// </summary>
	public string aOrAn(string content) {
		for (int i = 0; i < content.Length; i++) {
			if (content[i] == ']') {
				if (isVowel(content[i+2])) {
					return "an";
				} else {
					return "a";
				}
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Only lower-case a, e, i, o and u count, so "Apple" gets "a".
	/// </summary>
	public bool isVowel(char theCharacter) {
		if (theCharacter == 'a') { return true; }
		if (theCharacter == 'e') { return true; }
		if (theCharacter == 'i') { return true; }
		if (theCharacter == 'o') { return true; }
		if (theCharacter == 'u') { return true; }
		return false;
	}
	
	/// <summary>
	/// The config value is a comma-separated list. A pick is redrawn up to 10 times while it is in
	/// dontReuseMe; after that a repeat is accepted. Example: "sword, axe" splits to "sword" and "
	/// axe", and Trim removes the space. A missing key returns a message string, which then appears
	/// in the text itself.
	/// </summary>
	public string randomizedTemplateContentForKey(string key) {
		string content = BBConfigManager.instance.stringForKey(key);
		if (content == null) {
			return "cannot find templated content for key: "+key;
		}
		// ","[0] is the char ','.
		string[] options = content.Split(","[0]);
		string returnValue = options[UnityEngine.Random.Range(0, options.Length)].Trim();
		for (int i = 10; dontReuseMe.ContainsKey(returnValue) && i > 0; i--) {
			returnValue = options[UnityEngine.Random.Range(0, options.Length)].Trim();
		}
		dontReuseMe[returnValue] = 1;
		return returnValue;
	}
	
	/// <summary>
	/// Maps the pressed block's notificationMessage to a difficulty dictionary.
	/// OptionBlockShouldMoveOut is posted even when no name matches, which sends every listening
	/// option block out.
	/// </summary>
	public void BBOptionBlockDidPress(GameObject notificationObject) {
		BBOptionBlock option = notificationObject.GetComponent<BBOptionBlock>();
		
		if (option.notificationMessage == "easy") {
			performMeleeAction(combatOptionsEasy);
		} 
		
		if (option.notificationMessage == "medium") {
			performMeleeAction(combatOptionsMedium);
		}
		
		if (option.notificationMessage == "hard") {
			performMeleeAction(combatOptionsHard);
		}
		
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
	}
	
	
	/// <summary>
	/// BBOptionBlock handles the dynamicOption chunk by storing value as its label and
	/// dynamicNotification as the message it posts on click. This object also subscribes to that
	/// message name.
	/// </summary>
	public void injectOptionBlock(string content, string notification) {
		BBHashTable chunk = new BBHashTable();
		chunk["value"] = content;
		chunk["type"] = "dynamicOption";
		chunk["dynamicNotification"] = notification;
		
		BBMasterLayout.instance.addInjectionTag(chunk);
		BBNotificationServer.instance.addObserver(gameObject, notification);
	}
	
	/// <summary>
	/// Only the first owned item in this order counts: superstrength, ets, energyblast, psipowers.
	/// The result is a template ID drawn from that item's config list; otherwise it is "basic
	/// attack".
	/// </summary>
	public string templateKey(string suffix) {
		BBCharacter character = BBGameController.instance.character;
		if (character.inventoryItemQuantity("superstrength") > 0) {
			return randomizedTemplateContentForKey("superstrength templates "+suffix);
		}
		if (character.inventoryItemQuantity("ets") > 0) {
			return randomizedTemplateContentForKey("ets templates "+suffix);
		}
		if (character.inventoryItemQuantity("energyblast") > 0) {
			return randomizedTemplateContentForKey("energyblast templates "+suffix);
		}
		if (character.inventoryItemQuantity("psipowers") > 0) {
			return randomizedTemplateContentForKey("psipowers templates "+suffix);
		}
		return "basic attack";
	}
	
	/// <summary>
	/// Collects the book's melee definitions whose gameID the character owns. It then injects at
	/// most one per difficulty tier, from "very easy" to "very hard".
	/// </summary>
	public void injectMeleeItems() {
		List<BBHashTable> meleeItems = new List<BBHashTable>();
		BBArrayList meleeGameObjects = BBBookController.instance.book.gameObjectsOfType("melee");
		BBCharacter character = BBGameController.instance.character;
		for (int i = 0; i < meleeGameObjects.Count; i++) {
			BBHashTable meleeDefinition = meleeGameObjects[i] as BBHashTable;	
			string gameID = meleeDefinition["gameID"] as string;
			if (gameID == null) {
				continue;
			}
			if (character.inventoryItemQuantity(gameID) > 0) {
				meleeItems.Add(meleeDefinition);				
			}
		}
		injectMeleeWithDifficulty("very easy", meleeItems);		
		injectMeleeWithDifficulty("easy", meleeItems);
		injectMeleeWithDifficulty("normal", meleeItems);
		injectMeleeWithDifficulty("hard", meleeItems);
		injectMeleeWithDifficulty("very hard", meleeItems);
	}
	
	public void injectMeleeWithDifficulty(string difficulty, List<BBHashTable> items) {
		string gameID = gameIDWithDifficulty(difficulty, items);
		if (gameID == null) {
			return;
		}
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("melee", gameID);
	
	}
	
	/// <summary>
	/// Returns the first item in list order whose difficulty matches, or null, which makes
	/// injectMeleeWithDifficulty skip that tier.
	/// </summary>
	public string gameIDWithDifficulty(string difficulty, List<BBHashTable> items) {
		for (int i = 0; i < items.Count; i++) {
			if (items[i]["difficulty"] as string == difficulty) {
				return items[i]["gameID"] as string;
			}
		}
		return null;
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk){
		if (rawContent.handleTag(action, chunk)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Gathers the key and its " a" to " e" variants that exist and picks one uniformly. Example:
	/// if only "X" and "X b" exist, each has a one-in-two chance. Returns null when none exist.
	/// </summary>
	public string randomizedContentForKey(string key) {
		// Build array of possiblities
		List<string> options = new List<string>();
		string possibility = BBConfigManager.instance.stringForKey(key);
		if (possibility != null) {
			options.Add(possibility);
		}
		possibility = BBConfigManager.instance.stringForKey(key+" a");
		if (possibility != null) {
			options.Add(possibility);
		}
		possibility = BBConfigManager.instance.stringForKey(key+" b");
		if (possibility != null) {
			options.Add(possibility);
		}
		possibility = BBConfigManager.instance.stringForKey(key+" c");
		if (possibility != null) {
			options.Add(possibility);
		}
		possibility = BBConfigManager.instance.stringForKey(key+" d");
		if (possibility != null) {
			options.Add(possibility);
		}
		possibility = BBConfigManager.instance.stringForKey(key+" e");
		if (possibility != null) {
			options.Add(possibility);
		}
		if (options.Count == 0) {
			return null;
		}
		return options[UnityEngine.Random.Range(0, options.Count)];
	}
	
	/// <summary>
	/// attackOptions is a comma list; entries are not trimmed here.
	/// </summary>
	public string pickEnemyAttackID() {
		BBHashTable record = BBGameController.instance.currentEnemyRecord;
		if (record == null) {
			return "EnemyPunch";
		}
		string content = record["attackOptions"] as string;
		string[] options = content.Split(","[0]);
		return options[UnityEngine.Random.Range(0, options.Length)];
	}
	
	
	public void performMeleeAction(Dictionary<string, string> options) {
		// Player Attack
		// Enemy Attack
		if (oneShot) {
			return;
		}
		oneShot = true;
		// Starts a fresh tag list. Every exit path either flushes it through finishCombat or at
		// the bottom of this method.
		BBMasterLayout.instance.startInjectionList();
		
		
		injectBreak();
		
		// Ends the fight before any attack if the enemy or the player is already at zero.
		if (checkForWin(options)) {
			return;
		}
		if (checkForLose(options)) {
			return;
		}

		// Uses the same dictionary as the pressed choice, so placeholders picked for the button
		// text carry over into the narration.
		string template = randomizedContentForKey(options["_templateID"]+" action");
		injectColoredText(fillTemplate(template, options), "leftTwoThirds");
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		// playerHits returns true once it has already finished the combat, so nothing more may be
		// queued.
		if (playerDoesHit(options)) {
			if (playerHits(options)) {
				return;
			}
		} else {
			playerMisses(options);
		}
		
		
		if (checkForWin(options)) {
			return;
		}
		
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);

		// Drops the player's placeholder values so the enemy templates draw their own. Only
		// enemyname is kept.
		options.Clear();
		options["enemyname"] = BBGameController.instance.currentEnemyName;
		
		// Below 0.25 gives easy and above 0.75 gives hard, otherwise medium. Example: 0.8 gives
		// hard. That is roughly a 25/50/25 split.
		float difficulty = UnityEngine.Random.value;
		options["_enemyAttackDifficulty"] = "medium";
		if (difficulty < 0.25f) {
			options["_enemyAttackDifficulty"] = "easy";
		}
		if (difficulty > 0.75f) {
			options["_enemyAttackDifficulty"] = "hard";
		}
		
		
		template = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" action");
		
		injectColoredText(fillTemplate(template, options), "rightTwoThirds");
		
		
		injectBreak();
	
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		
		if (enemyDoesHit(options)) {
			enemyHits(options);
		} else {
			enemyMisses(options);
		}
		
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		injectBreak();
		
		// Life is read after enemyHits has applied its damage.
		if (checkForLose(options)) {
			return;
		}
		if (checkForDraw(options)) {
			return;
		}
		
		// Continues the fight. Example: round 0 injects a record with roundCount 1, and this
		// round's area is destroyed after the flush.
		BBHashTable newLinkRecord = new BBHashTable();
		newLinkRecord["roundCount"] = roundCount+1;
		newLinkRecord["type"] = "narrativeCombat";
		
		BBMasterLayout.instance.addInjectionTag(newLinkRecord);
		BBMasterLayout.instance.injectTags();
		Destroy(parentContentArea().gameObject);
	}
	
	/// <summary>
	/// Removes this round's blocks when the section changes.
	/// </summary>
	public void BBSectionWillChange() {
		Destroy(parentContentArea().gameObject);
	}
	
	/// <summary>
	/// The player rolls 2d6 plus attack, the config skill bonus for the chosen difficulty and twice
	/// the running miss count. The enemy rolls 2d6 plus currentEnemyAttack, and only a strictly
	/// higher player total hits. Example: roll 7, attack 3, bonus 1 and miss count 2 give 15; an
	/// enemy roll of 8 with attack 5 gives 13, so it hits and the miss count resets to 0.
	/// </summary>
	public bool playerDoesHit(Dictionary<string,string> options) {
		int playerAttack = BBGameController.instance.character.attack();
		int enemyDodge = BBGameController.instance.currentEnemyAttack;
		int playerSkillBonus = 0;
		string skillBonusKey = "template skill bonus "+options["_difficulty"];
		playerSkillBonus += BBConfigManager.instance.intForKey(skillBonusKey);
		
		
		int playerRoll = UnityEngine.Random.Range(1,7)+UnityEngine.Random.Range(1,7);
		int playerTotal = playerRoll+playerAttack+playerSkillBonus+BBGameController.instance.currentPlayerMissCount+BBGameController.instance.currentPlayerMissCount;
		int enemyTotal = UnityEngine.Random.Range(1,7)+UnityEngine.Random.Range(1,7)+enemyDodge;
		if (playerTotal > enemyTotal) {
			BBGameController.instance.currentPlayerMissCount = 0;
			return true;
		}
		// Each miss adds 2 to the next player total, through the doubled term above.
		BBGameController.instance.currentPlayerMissCount += 1;
				
		return false;
	}
	
	/// <summary>
	/// Mirror of playerDoesHit. The enemy needs 2d6 + currentEnemyAttack + bonus + its miss count
	/// to beat the player's 2d6 + attack, so ties go to the player. Its miss count is added once.
	/// </summary>
	public bool enemyDoesHit(Dictionary<string,string> options) {
		int playerAttack = BBGameController.instance.character.attack();
		int enemyDodge = BBGameController.instance.currentEnemyAttack;
		int enemySkillBonus = 0;
		string skillBonusKey = "player skill bonus "+options["_enemyAttackDifficulty"];
		enemySkillBonus += BBConfigManager.instance.intForKey(skillBonusKey);
		
		int ppPlayerRoll = UnityEngine.Random.Range(1,7)+UnityEngine.Random.Range(1,7);
		int ppPlayerTotal = ppPlayerRoll+playerAttack
				;
		int ppEnemyRoll = UnityEngine.Random.Range(1,7)+UnityEngine.Random.Range(1,7);
		int ppEnemyTotal = ppEnemyRoll+enemyDodge+enemySkillBonus+BBGameController.instance.currentEnemyMissCount;
		if (ppEnemyTotal > ppPlayerTotal) {
			BBGameController.instance.currentEnemyMissCount = 0;
			return true;
		}
		BBGameController.instance.currentEnemyMissCount += 1;
				
		return false;
	}
	
	/// <summary>
	/// Queues the miss image, a sound, the miss text and then, with even odds, either a player quip
	/// (which also grants one "quip" item) or full-width flavor text.
	/// </summary>
	public void playerMisses(Dictionary<string,string> options) {
		injectImageWithKey(options["_templateID"]+" miss image");
		injectBreak();
		BBHashTable soundObject = new BBHashTable();
		soundObject["value"] = "PlayPunchStingSound";
		soundObject["delay"] = "0.5";
		soundObject["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject);
		
		string template = randomizedContentForKey(options["_templateID"]+" miss");
		injectColoredText(fillTemplate(template, options), "rightTwoThirds");
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		
		if (UnityEngine.Random.value > 0.5f) {
			string newTemplate = randomizedContentForKey(options["_templateID"]+" quip miss");
			injectQuip(fillTemplate(newTemplate, options));

			BBGameController.instance.character.pickupItem("quip", 1);
		} else {
			string newTemplate = randomizedContentForKey(options["_templateID"]+" color miss");
			injectColoredText(fillTemplate(newTemplate, options), "fullWidth");
		}
		
	}
	
	/// <summary>
	/// Damage comes from "combat damage &lt;difficulty&gt;" and is stored under options["damage"]
	/// before the hit text is filled, so hit templates can show &lt;damage&gt;. Returns true only
	/// when this hit ended the fight.
	/// </summary>
	public bool playerHits(Dictionary<string,string> options) {
		string imageKey = options["_templateID"]+" hit image";
		
		int damageAmount = BBConfigManager.instance.intForKey("combat damage "+options["_difficulty"]);
		options["damage"] = damageAmount.ToString();
		injectImageWithKey(imageKey);
		injectBreak();
		
		BBHashTable soundObject = new BBHashTable();
		soundObject["value"] = "BBCameraShake";
		soundObject["delay"] = "0.5";
		soundObject["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject);
		BBHashTable soundObject2 = new BBHashTable();
		soundObject2["value"] = "PlayPunchStingSound";
		soundObject2["delay"] = "0.5";
		soundObject2["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject2);
		
		string template = randomizedContentForKey(options["_templateID"]+" hit");
		injectColoredText(fillTemplate(template, options), "rightTwoThirds");
		injectBreak();
		
		// Health drops before checkForWin reads it below.
		BBGameController.instance.currentEnemyHealth -= damageAmount;
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		injectDamage(damageAmount, "Nice! you inflicted..", "damage points!", "orchid", 
				"showBonus");
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		if (checkForWin(options)) {
			return true; 
		}
		if (UnityEngine.Random.value > 0.5f) {
			string newTemplate = randomizedContentForKey(options["_templateID"]+" quip hit");
			injectQuip(fillTemplate(newTemplate, options));

			BBGameController.instance.character.pickupItem("quip", 1);
		} else {
			string newTemplate = randomizedContentForKey(options["_templateID"]+" color hit");
			injectColoredText(fillTemplate(newTemplate, options), "fullWidth");
		}
		
		return false;
	}
	
	/// <summary>
	/// Like playerMisses, but it uses the enemy difficulty keys, passes true to injectImageWithKey,
	/// and shows the quip from the enemy quip sprite.
	/// </summary>
	public void enemyMisses(Dictionary<string,string> options) {
		string imageKey = "enemy attack "+options["_enemyAttackDifficulty"]+" miss image";
		injectImageWithKey(imageKey, true);
		
		BBHashTable soundObject = new BBHashTable();
		soundObject["value"] = "PlayPunchStingSound";
		soundObject["delay"] = "0.5";
		soundObject["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject);
		
		string template = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" miss");
		injectColoredText(fillTemplate(template, options), "leftTwoThirds");
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		
		if (UnityEngine.Random.value > 0.5f) {
			string newTemplate = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" quip miss");
			injectOtherQuip(fillTemplate(newTemplate, options), BBConfigManager.instance.stringForKey("combat enemy quip sprite"));
		} else {
			string newTemplate = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" color miss");
			injectColoredText(fillTemplate(newTemplate, options), "fullWidth");
		}
		
	}
	
	/// <summary>
	/// Queues the enemy hit presentation. Life is lowered through changeItem only after all tags
	/// are queued, and performMeleeAction checks for a loss afterwards.
	/// </summary>
	public void enemyHits(Dictionary<string,string> options) {
		string imageKey = "enemy attack "+options["_enemyAttackDifficulty"]+" hit image";
		injectImageWithKey(imageKey, true);
		
		BBHashTable soundObject = new BBHashTable();
		soundObject["value"] = "BBCameraShake";
		soundObject["delay"] = "0.5";
		soundObject["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject);
		BBHashTable soundObject2 = new BBHashTable();
		soundObject2["value"] = "PlayPunchStingSound";
		soundObject2["delay"] = "0.5";
		soundObject2["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject2);
		
		int damageAmount = BBConfigManager.instance.intForKey("combat damage "+options["_enemyAttackDifficulty"]);
		options["damage"] = damageAmount.ToString();
		
		string template = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" hit");
		injectColoredText(fillTemplate(template, options), "leftTwoThirds");
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		injectDamage(damageAmount, "You take..", "points of damage!", "190,108,58", "showPenalty");
		
		BBMasterLayout.instance.addInjectionTag("waitForTap", string.Empty);
		if (UnityEngine.Random.value > 0.5f) {
			string newTemplate = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" quip hit");
			injectOtherQuip(fillTemplate(newTemplate, options), BBConfigManager.instance.stringForKey("combat enemy quip sprite"));
		} else {
			string newTemplate = randomizedContentForKey("enemy attack "+options["_enemyAttackDifficulty"]+" color hit");
			injectColoredText(fillTemplate(newTemplate, options), "fullWidth");
		}
		injectBreak();
		BBGameController.instance.character.changeItem(BBGameController.instance.character.lifeID(), -damageAmount);

	}
	
	/// <summary>
	/// Awards the configured win item, or combatWIN if none is set, then finishes the combat.
	/// </summary>
	public bool checkForWin(Dictionary<string,string> options) {
		//check to see if they won
		if (BBGameController.instance.currentEnemyHealth <= 0) {
			string winCollectable = BBConfigManager.instance.stringForKey("combat win gameID");
			if (winCollectable != null) {
				BBGameController.instance.character.pickupItem(winCollectable, 1);
			} else {
				BBGameController.instance.character.pickupItem("combatWIN", 1);
			}
			
			Debug.Log("WIN!!");
			finishCombat(options);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A limit of 0 turns draws off. Otherwise round indices start at 0, so a limit of 3 lets
	/// rounds 0 and 1 continue and ends in a draw after round 2.
	/// </summary>
	public bool checkForDraw(Dictionary<string,string> options) {
		int roundLimit = BBConfigManager.instance.intForKey("combat round limit");
		if (roundLimit == 0) {
			return false;
		}
		if (roundCount+1 >= roundLimit) {
			string drawCollectable = BBConfigManager.instance.stringForKey("combat draw gameID");
			if (drawCollectable != null) {
				BBGameController.instance.character.pickupItem(drawCollectable, 1);
			} else {
				BBGameController.instance.character.pickupItem("combatDraw", 1);
			}
			finishCombat(options);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Triggers at zero or below, from life() after damage.
	/// </summary>
	public bool checkForLose(Dictionary<string,string> options) {
		//check to see if they lost
		if (BBGameController.instance.character.life() <= 0) {
			string loseCollectable = BBConfigManager.instance.stringForKey("combat lose gameID");
			if (loseCollectable != null) {
				BBGameController.instance.character.pickupItem(loseCollectable, 1);
			} else {
				BBGameController.instance.character.pickupItem("combatLOSE", 1);
			}
			finishCombat(options);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Flushes the tag list and destroys this round's area, so callers must return right after it.
	/// Background music is restored in every case.
	/// </summary>
	public void finishCombat(Dictionary<string,string> options) {
		injectBreak();
		if (BBConfigManager.instance.boolForKey("combat infinite scroll") == false) {
			if (BBConfigManager.instance.boolForKey("combat move out everything at end")) {
				BBMasterLayout.instance.addInjectionTag("moveOutEverything", string.Empty);
			}
			injectBreak();
		}
		BBMasterLayout.instance.addInjectionTag("music", "background");
		BBMasterLayout.instance.injectTags();
		Destroy(parentContentArea().gameObject);
	}
	
	public void injectImageWithKey(string imageKey) {
		injectImageWithKey(imageKey, false);
	}
	
	/// <summary>
	/// The position tag comes first, then the text and the config-driven gradient and font colors.
	/// </summary>
	public void injectColoredText(string content, string position) {
		BBMasterLayout.instance.addInjectionTag(position, string.Empty);
			
		BBMasterLayout.instance.addInjectionTag("text", content);
			
		BBMasterLayout.instance.addInjectionTag("gradientUpper", BBConfigManager.instance.stringForKey("combat text gradient upper"));
		BBMasterLayout.instance.addInjectionTag("gradientLower", BBConfigManager.instance.stringForKey("combat text gradient lower"));
		BBMasterLayout.instance.addInjectionTag("fontColor", BBConfigManager.instance.stringForKey("combat text font color"));
	}
	
	
	/// <summary>
	/// Picks a random variant of the key. Names starting with "enemyhit" in any case go in as plain
	/// image tags; the rest go in as combatImage.
	/// </summary>
	public void injectImageWithKey(string imageKey, bool flip) {
		string imageName = randomizedContentForKey(imageKey);
		if (imageName.ToLower().StartsWith("enemyhit")) {
			BBMasterLayout.instance.addInjectionTag("image", imageName);
			
		} else {
			BBMasterLayout.instance.addInjectionTag("combatImage", imageName);
		}
		
		
		injectBreak();
	}
	
	/// <summary>
	/// Queues a pickupConfig record that sets the config key "mood".
	/// </summary>
	public void injectMood(string mood) {
		BBHashTable record = new BBHashTable();
		record["configKey"] = "mood";
		record["configValue"] = mood;
		record["type"] = "pickupConfig";
		BBMasterLayout.instance.addInjectionTag(record);
	}
	
	/// <summary>
	/// Lays out a sound, a left-column caption, the number block (its type is showBonus or
	/// showPenalty, with the sign hidden) and a right-column caption, all tinted with the given
	/// color.
	/// </summary>
	public void injectDamage(int damageAmount, string topContent, string endContent, string color, string type) {
		
		BBHashTable soundObject = new BBHashTable();
		soundObject["value"] = "PlayPunchStingSound";
		soundObject["delay"] = "0.5";
		soundObject["type"] = "notification";
		BBMasterLayout.instance.addInjectionTag(soundObject);
		
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("leftTwoThirds", string.Empty);
		BBMasterLayout.instance.addInjectionTag("columnCategory", "image");
		BBMasterLayout.instance.addInjectionTag("text", topContent);
		BBMasterLayout.instance.addInjectionTag("gradientUpper", color);
		BBMasterLayout.instance.addInjectionTag("gradientLower", color);
		BBMasterLayout.instance.addInjectionTag("fontColor", "white");
		injectBreak();
		
		BBHashTable damageObject = new BBHashTable();
		damageObject["color"] = color;
		damageObject["value"] = damageAmount.ToString();
		damageObject["effect"] = "staminaplus";
		damageObject["type"] = type;
		damageObject["hideSign"] = "YES";
		
		BBMasterLayout.instance.addInjectionTag(damageObject);
		injectBreak();
		
		BBMasterLayout.instance.addInjectionTag("rightTwoThirds", string.Empty);
		BBMasterLayout.instance.addInjectionTag("columnCategory", "image");
		BBMasterLayout.instance.addInjectionTag("text", endContent);
		BBMasterLayout.instance.addInjectionTag("gradientUpper", color);
		BBMasterLayout.instance.addInjectionTag("gradientLower", color);
		BBMasterLayout.instance.addInjectionTag("fontColor", "white");
		
	}
} 
