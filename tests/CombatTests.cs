using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static World;

public class CombatTests {

	// Boots play's scenes, sets the given config and reads the bridge (section 30, which sets the player's stats).
	static void Bridge(params string[] config) {
		World.Start();
		for (int i = 0; i < config.Length; i += 2) {
			// Pairs come key first, but the manager takes the value first, hence the swapped
			// indices.
			BBConfigManager.instance.addGameConfigEntryForKey(config[i + 1], config[i]);
		}
		Read(30);
	}

	// Taps the page until the text shows.
	static void TapUntil(string text) {
		// Capped at 40 taps, so a text that never shows fails the assert rather than hanging.
		for (int i = 0; i < 40 && !World.Screen().Contains(text); i++) {
			Tap("Page");
		}
		Assert.Contains(text, World.Screen());
	}

	static BBCombatDonutController Donut {
		// Null once the punch minigame has closed.
		get { return Find<BBCombatDonutController>(); }
	}

	// Taps the punch minigame until the text shows.
	static void PunchUntil(string text) {
		for (int i = 0; i < 40 && !World.Screen().Contains(text); i++) {
			Punch();
		}
		Assert.Contains(text, World.Screen());
	}

	// Taps the punch minigame, a numbered line on the screen.
	static void Punch() {
		// Rendering to a null writer only lists what can be tapped. The check makes sure the donut
		// is on screen before the click.
		var display = new Display(TextWriter.Null);
		display.Render();
		Assert.Contains(Donut.gameObject, display.Tappables);
		EngineHost.Click(Donut.gameObject);
		// 150 frames let each swing play out before the screen is read.
		EngineHost.Frames(150);
	}

	// Taps the story's option of that blow ("Punch" or "Kick" is picked at random).
	static void Choose(string blow) {
		Tap(Regex.Match(World.Screen(), @"\] (\w+ Grub the ogre \(a " + blow + @" blow\))").Groups[1].Value);
	}

	// The screen with the line breaks of the word wrap as spaces.
	static string Flat() {
		return Regex.Replace(World.Screen(), @"\s+", " ");
	}

	[Fact]
	public void NarrativeCombatRunsRoundsFromTheChoicesUntilTheWinAndGoesOnAtTheWinSection() {
		Bridge();
		// With skill 20 every wild blow lands for 4: 12, 8, 4, 0, then the win section's option.
		Character.setItem("skill", 20);
		Tap("Fight it out");
		Assert.Contains("You are fresh. Stamina 12/12 Grub the ogre is unhurt. Life 12/12", Flat());
		Assert.Matches(@"\] (Punch|Kick) Grub the ogre \(a safe blow\)\n.*\(a fair blow\)\n.*\(a wild blow\)", World.Screen());
		foreach (string next in new[] { "Life 8/12", "Life 4/12", "Cross the bridge" }) {
			Choose("wild");
			TapUntil(next);
		}
		Assert.DoesNotContain("Crawl away", World.Screen());
		Assert.Equal(1, Character.inventoryItemQuantity("combatWIN"));
		Tap("Cross the bridge");
		Assert.Contains("Grub topples into the river.", World.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void NarrativeCombatAtZeroStaminaIsLostAndGoesOnAtTheLoseSection() {
		Bridge();
		Tap("Fight it out");
		// At stamina 0 the round is lost before the ogre takes any damage, so it stays at 12.
		Character.setItem("stamina", 0);
		Choose("safe");
		TapUntil("Crawl away");
		Assert.Equal(1, Character.inventoryItemQuantity("combatLOSE"));
		Assert.Equal(12, BBGameController.instance.currentEnemyHealth);
		Tap("Crawl away");
		Assert.Contains("You wake on the bank", World.Screen());
	}

	[Fact]
	public void HealthLinesReadFullLowAndZeroAndAnEnemyUnderATenthReadsVeryLow() {
		Bridge();
		BBGameController.instance.currentEnemyName = "Grub the ogre";
		BBGameController.instance.currentEnemyMaxHealth = 12;
		var lines = new List<string>();
		foreach (int life in new[] { 12, 4, 0, 1 }) {
			Character.setItem("stamina", life);
			BBGameController.instance.currentEnemyHealth = life;
			// Each injection adds lines, so only the last match is kept.
			BBMasterLayout.instance.startInjectionList();
			BBMasterLayout.instance.addInjectionTag("playerHealth", string.Empty);
			BBMasterLayout.instance.addInjectionTag("enemyHealth", string.Empty);
			BBMasterLayout.instance.injectTags();
			EngineHost.Frames(60);
			MatchCollection shown = Regex.Matches(Flat(), @"You [^.]*\. Stamina \S* Grub [^.]*\. Life \S*");
			lines.Add(shown[shown.Count - 1].Value);
		}
		Assert.Equal(new[] {
			"You are fresh. Stamina 12/12 Grub the ogre is unhurt. Life 12/12",
			"You are badly hurt. Stamina 4/12 Grub the ogre is badly hurt. Life 4/12",
			"You are down. Stamina 0/12 Grub the ogre is down. Life 0/12",
			"You can barely stand. Stamina 1/12 Grub the ogre can barely stand. Life 1/12" }, lines);
	}

	[Fact]
	public void CombatImagesPickTheThreeLayersByPrefix() {
		Bridge();
		// "punch" has all three layers named with its prefix. "melee_miss" must end with a
		// background named "hit".
		foreach (string prefix in new[] { "punch", "melee_miss" }) {
			BBMasterLayout.instance.startInjectionList();
			BBMasterLayout.instance.addInjectionTag("combatImage", prefix);
			BBMasterLayout.instance.addInjectionTag("parabreak", string.Empty);
			BBMasterLayout.instance.injectTags();
			EngineHost.Frames(30);
		}
		var images = Object.FindObjectsOfType(typeof(CombatImageBackground));
		Assert.Equal(2, images.Length);
		GameObject punch = ((Component)images[0]).gameObject, miss = ((Component)images[1]).gameObject;
		Assert.Equal("punch_background", punch.GetComponent<CombatImageBackground>().imageTarget.material.mainTexture.name);
		Assert.Equal("punch_graphic", punch.GetComponent<CombatImageMidground>().imageTarget.material.mainTexture.name);
		Assert.Equal("punch_text", punch.GetComponent<CombatImageForeground>().imageTarget.material.mainTexture.name);
		Assert.Equal("hit", miss.GetComponent<CombatImageBackground>().imageTarget.material.mainTexture.name);
	}

	[Fact]
	public void CameraShakeMovesThePageAndPutsItBack() {
		Bridge();
		Transform page = BBMasterLayout.instance.transform;
		Vector3 rest = page.localPosition;
		// The page must move within 5 frames and be back at rest 30 frames later.
		BBNotificationServer.instance.postNotification("BBCameraShake");
		EngineHost.Frames(5);
		Assert.NotEqual(rest, page.localPosition);
		EngineHost.Frames(30);
		Assert.Equal(rest, page.localPosition);
	}

	[Fact]
	public void PunchMinigameRunsToAResultTagFromTapsAndTheBookGoesOn() {
		Bridge();
		Tap("Box with it");
		Assert.Contains("Fists up! Pick a blow, then tap to swing. Tap to go on", World.Screen());
		Tap("Hook");
		Punch();
		Assert.Contains("Grub the ogre Tap to swing", World.Screen());
		Punch();
		Punch();
		Assert.Contains("You hit Grub the ogre!", World.Screen());
		Assert.Equal(8, Donut.enemy.health);
		// One hit of 4 leaves 8 of 12, so the second health bar fills 2/3.
		Assert.Equal(2f / 3f, Donut.GetComponentsInChildren<BBCombatHealthBar>()[1].theHealthBar.fillAmount, 3);
		PunchUntil("You win!");
		Assert.Equal(1, Character.inventoryItemQuantity("grubWIN"));
		// One punch after the win closes the minigame, and the book goes on.
		Punch();
		Assert.Null(Donut);
		Tap("Cross the bridge");
		Assert.Contains("Grub topples into the river.", World.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DamageFollowsTheDifficultyInTheStoryAndThePowerOfThePunch() {
		Bridge();
		Tap("Fight it out");
		var control = Find<BBNarrativeCombatControl>();
		var damage = new List<int>();
		foreach (string difficulty in new[] { "easy", "medium", "hard" }) {
			int life = BBGameController.instance.currentEnemyHealth, stamina = Character.life();
			control.playerHits(new Dictionary<string, string> { { "_templateID", "basic attack" }, { "_difficulty", difficulty }, { "enemyname", "Grub" } });
			control.enemyHits(new Dictionary<string, string> { { "_enemyAttackDifficulty", difficulty }, { "enemyname", "Grub" } });
			damage.Add(life - BBGameController.instance.currentEnemyHealth);
			damage.Add(stamina - Character.life());
		}
		// Pairs of enemy then player damage: easy 2, medium 3, hard 4.
		Assert.Equal(new[] { 2, 2, 3, 3, 4, 4 }, damage);

		BBCombatant fighter = new GameObject("fighter").AddComponent<BBCombatant>();
		fighter.maxDamage = 4;
		fighter.health = 12;
		// Power scales maxDamage: 0.5 × 4 = 2 and 1.4 × 4 = 5.6, counted as 6. That is 8 taken in
		// all, so power above 1 goes past maxDamage.
		fighter.applyDamageWithPower(0.5f);
		fighter.applyDamageWithPower(1.4f);
		Assert.Equal(new[] { 4, 8, 2 }, new[] { fighter.health, fighter.totalDamageTaken, fighter.hitCount });
	}

	[Fact]
	public void RoundLimitsEndBothCombatsInADraw() {
		// Each combat reads its own limit key: "combat round limit" for the story fight and
		// "combat max round count" for the punch minigame.
		Bridge("combat round limit", "1");
		Tap("Fight it out");
		Choose("safe");
		TapUntil("Catch your breath");
		Assert.Equal(1, Character.inventoryItemQuantity("combatDRAW"));
		Assert.DoesNotContain("(a safe blow)", World.Screen());

		Bridge("combat max round count", "1");
		Tap("Box with it");
		PunchUntil("A draw.");
		Assert.Equal(8, Donut.enemy.health);
		Punch();
		Assert.Equal(1, Character.inventoryItemQuantity("grubDRAW"));
		Assert.Contains("] Catch your breath", World.Screen());
	}

	[Fact]
	public void HitCountsAndDamageTakenEndThePunchCombatInADrawUnlessSomeoneIsDown() {
		Bridge("combat enemy is hit limit", "2", "combat player is hit limit", "2", "combat player max damage taken", "5", "combat enemy max damage taken", "5");
		Tap("Box with it");
		BBCombatDonutController donut = Donut;
		// Each limit is reset before the next, so each alone must force a draw. The first check,
		// with no limit reached, must not.
		var draws = new List<bool> { donut.checkWinConditions() };
		donut.enemy.hitCount = 2;
		draws.Add(donut.checkWinConditions());
		donut.enemy.hitCount = 0;
		donut.player.hitCount = 2;
		draws.Add(donut.checkWinConditions());
		donut.player.hitCount = 0;
		donut.player.totalDamageTaken = 5;
		draws.Add(donut.checkWinConditions());
		donut.player.totalDamageTaken = 0;
		donut.enemy.totalDamageTaken = 5;
		draws.Add(donut.checkWinConditions());
		Assert.Equal(new[] { false, true, true, true, true }, draws);
		// Every check that returns a draw adds one grubDRAW.
		Assert.Equal(4, Character.inventoryItemQuantity("grubDRAW"));
		// With the enemy down the check gives a win, and the draw count stays at 4.
		donut.enemy.health = 0;
		donut.checkWinConditions();
		Assert.Equal(new[] { 1, 4 }, new[] { Character.inventoryItemQuantity("grubWIN"), Character.inventoryItemQuantity("grubDRAW") });
	}
}
