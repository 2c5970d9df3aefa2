/*
 * Runs a turn-based punch fight between a player and an enemy combatant.
 * performActionOnPrefabWithChunk sets up both sides and starts the fight. Taps in OnPress then
 * step the current combatant through its attack modes, and updateButton shows the button that
 * matches each mode. Each side's attack-finished callback applies damage, posts a status line and
 * calls checkWinConditions, which ends the fight as a win, loss or draw. canClick blocks taps
 * between steps until a handler or a delayed resetCanClick turns it back on. Once the fight is
 * over, one more tap runs the completion, which slides the panels out and destroys the object.
 */
using System;
using UnityEngine;

public class BBCombatDonutController : BBBelreLinPrefab {
	public BBCombatant player;
	public BBCombatant enemy;
	public BBCombatant currentCombatant;
	public BBCombatStatusController statusController;
	public BBHashTable tagRecord;
	
	public GameObject[] statObjects;
	public GameObject stopButton;
	public GameObject continueButton;
	public GameObject attackButton;
	public GameObject enemyAttackButton;
	public GameObject[] panelsToMove;
	
	/// <summary>
	/// Set in beginCombat and run by OnPress only after combatIsOver has been set.
	/// </summary>
	private Action combatDidFinishAction;
	
	/// <summary>
	/// The limits below are read from config in beginCombat; in checkWinConditions a limit of zero
	/// or less switches that check off.
	/// </summary>
	private int enemyIsHitCount = 0;
	private int roundCount = 0;
	private int maxRoundCount = 0;
	private int playerIsHitMaxCount = 0;
	private int enemyIsHitMaxCount = 0;
	
	private int playerMaxDamage = 0;
	private int enemyMaxDamage = 0;
	
	/// <summary>
	/// Cleared on every accepted tap so that extra presses are ignored until the current step turns
	/// it back on.
	/// </summary>
	private bool canClick = true;
	/// <summary>
	/// Power of the selected punch button. It also picks the hit animation: below 1.0 gives a
	/// punch, above 1.25 an epic punch, and anything else a double punch, so 1.25 exactly gives a
	/// double punch.
	/// </summary>
	private float attackPower = 1.0f;
	
	public BBPunchButton[] punchButtons;
	
	private bool combatIsOver = false;
	
	void Start () {
		// Buttons stay hidden until updateButton shows the one the current mode needs.
		turnOffAllButtons();
	}
	
	public void beginCombat (Action completion) {
		Debug.Log("START COMBAT");
		movePanelsIn();
		currentCombatant = player;
		// currentCombatant must already be the player here, because selecting a button resets the
		// current combatant with the new power, and its reset callback moves it to
		// WAITING_FOR_FIRST_TAP.
		selectPunchButton(punchButtons[0]);
		combatDidFinishAction = completion;
		
		foreach (BBPunchButton theButton in punchButtons) {
			theButton.setup();
			theButton.showButton();
		}
		
		maxRoundCount = BBConfigManager.instance.intForKey("combat max round count");
		enemyIsHitMaxCount = BBConfigManager.instance.intForKey("combat enemy is hit limit");
		playerIsHitMaxCount = BBConfigManager.instance.intForKey("combat player is hit limit");
		
		playerMaxDamage = BBConfigManager.instance.intForKey("combat player max damage taken");
		enemyMaxDamage = BBConfigManager.instance.intForKey("combat enemy max damage taken");
		
		statusController.updateStatusWithKey("combat intro");
		
		this.gameObject.BroadcastMessage("snapToOrientation", SendMessageOptions.DontRequireReceiver);
	
		combatIsOver = false;
	}
	
	/// <summary>
	/// Only the "combat" action is handled here; the chunk is kept so that
	/// pickupCombatItemWithSuffix can build the reward item ID.
	/// </summary>
	public override bool performActionOnPrefabWithChunk (string action, BBHashTable chunk) {
		if (action != "combat") {
			return base.performActionOnPrefabWithChunk(action, chunk);
		}
		tagRecord = chunk;
		// The combatants are set up before beginCombat so that their finish callbacks are in place
		// before the first tap.
		setupCombatants(BBGameController.instance.currentEnemyID);
		beginCombat(() => {
			closeDown();
			BBNotificationServer.instance.postNotification("BBActionDidComplete");
		});
		return true;
	}
	
	public void closeDown () {
		Debug.Log("closing down combat...");
		movePanelsOut();
		// The 0.75 second delay lets the panels animate out before the object is destroyed.
		Invoke("cleanUp", 0.75f);
	}
	
	public void cleanUp () {
		Debug.Log("combat finalized, cleaning up.");
		GameObject.Destroy(this.gameObject);
	}
	
	public void setupCombatants (string enemyID) {
		//Set up the combat recepticles
		
		player.attackDidFinishAction = () => {
			playerAttackDidFinish();
		};
		enemy.attackDidFinishAction = () => {
			enemyAttackDidFinish();
		};
		enemy.setupWithEnemyID(enemyID);
		player.setupWithPlayer();
		
		updateStats();
	}
	
	public void updateStats () {
		foreach (GameObject theObject in statObjects)  {
			theObject.SendMessage("updateStats", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void movePanelsIn () {
		foreach (GameObject theObject in panelsToMove) {
			theObject.SendMessage("movePanelIn", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void movePanelsOut () {
		foreach (GameObject theObject in panelsToMove) {
			theObject.SendMessage("movePanelOut", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Only press-down counts. The current combatant's mode decides whether the tap finishes the
	/// fight, swaps turns, or advances the swing.
	/// </summary>
	void OnPress (bool isDown) {
		if (!isDown){
			return;
		}
		
		if (!canClick){
			return;
		}
		canClick = false;
		continueButton.SetActive(false);
		
		if (combatIsOver) {
			combatDidFinishAction();
		} else if (currentCombatant.mode == BBCombatantMode.COMPLETE) {
			swapCombatants();
		} else if (currentCombatant.mode == BBCombatantMode.WAITING_FOR_FIRST_TAP) {
			// Hiding the punch buttons on the player's first tap stops attackPower from changing
			// mid-swing; swapCombatants shows them again.
			if (currentCombatant == player) {
				foreach (BBPunchButton theButton in punchButtons) {
					theButton.hideButton();
				}
			}
			currentCombatant.startNextAction();
			updateButton();
		} else if (currentCombatant.mode == BBCombatantMode.DOWNSWING || currentCombatant.mode == BBCombatantMode.UPSWING) {
			currentCombatant.startNextAction();
			updateButton();
		}
	}
	
	/// <summary>
	/// The round count rises only here, so one round ends with each enemy attack.
	/// </summary>
	public void enemyAttackDidFinish () {
		canClick = true;
		continueButton.SetActive(true);
		enemyAttackButton.SetActive(false);
		
		if (enemy.didHit()) {
			statusController.updateStatusWithKey("combat enemy hit short");
			player.applyDamageWithPower(enemy.power);
			player.facePuncher.doublePunch();
			
			enemyIsHitCount++;
		} else {
			statusController.updateStatusWithKey("combat enemy miss short");
		}
		updateStats();
		// With maxRoundCount 3, a draw is declared after the fourth enemy attack, when roundCount
		// becomes 4, which is greater than 3.
		roundCount++;
		if (checkWinConditions()) {
			return;
		}
		continueButton.SetActive(true);
		canClick = true;
	}
	
	/// <summary>
	/// A lucky miss deals the same damage and animation as a hit; it differs only in its status
	/// message.
	/// </summary>
	public void playerAttackDidFinish () {
		if (player.didHit()) {
			statusController.updateStatusWithKey("combat hit short");
			enemy.applyDamageWithPower(player.power);
			
			if (attackPower < 1.0f) {
				enemy.facePuncher.punch();
			} else if (attackPower > 1.25f) {
				enemy.facePuncher.epicPunch();
			} else {
				enemy.facePuncher.doublePunch();
			}
			
			enemyIsHitCount++;
			
		} else if (player.wasLucky()) {
			enemy.applyDamageWithPower(player.power);
			
			if (attackPower < 1.0f) {
				enemy.facePuncher.punch();
			} else if (attackPower > 1.25f) {
				enemy.facePuncher.epicPunch();
			} else {
				enemy.facePuncher.doublePunch();
			}
			
			enemyIsHitCount++;
			
			statusController.updateStatusWithKey("combat lucky hit short");
		} else {
			statusController.updateStatusWithKey("combat miss short");
		}
		updateStats();
		if (checkWinConditions()) {
			return;
		}
	}
	
	/// <summary>
	/// The player's loss is checked first, so if both sides reach zero health the player loses. The
	/// draw limits apply only while both sides are still standing.
	/// </summary>
	public bool checkWinConditions () {
		if (player.health <= 0) {
			playerDidLose();
			return true;
		}
		if (enemy.health <= 0) {
			playerDidWin();
			return true;
		}
		if (roundCount > maxRoundCount && maxRoundCount > 0) {
			combatWasADraw();
			return true;
		}
		if (playerIsHitMaxCount > 0 && player.hitCount >= playerIsHitMaxCount) {
			combatWasADraw();
			return true;
		}
		if (enemyIsHitMaxCount > 0 && enemy.hitCount >= enemyIsHitMaxCount) {
			combatWasADraw();
			return true;
		}
		if (playerMaxDamage > 0 && player.totalDamageTaken >= playerMaxDamage) {
			combatWasADraw();
			return true;
		}
		if (enemyMaxDamage > 0 && enemy.totalDamageTaken >= enemyMaxDamage) {
			combatWasADraw();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The item ID is the chunk's "gameID" followed by the suffix; for example, "crate" with "WIN"
	/// gives "crateWIN". Nothing is picked up when combat was started without a chunk.
	/// </summary>
	public void pickupCombatItemWithSuffix (string suffix) {
		Debug.Log("pickupCombatItemWithSuffix:"+suffix);
		
		if (tagRecord == null) {
			return;
		}
		string itemID = tagRecord["gameID"] as string;
		
		itemID += suffix;
		
		BBGameController.instance.character.pickupItem(itemID, 1);
	}
	
	/// <summary>
	/// Each outcome handler sets combatIsOver and allows taps again, so the next tap runs the
	/// completion.
	/// </summary>
	public void playerDidLose () {
		combatIsOver = true;
		continueButton.SetActive(true);
		canClick = true;
		statusController.updateStatusWithKey("combat lose");
		pickupCombatItemWithSuffix("LOSE");
	}
	
	public void playerDidWin () {
		combatIsOver = true;
		continueButton.SetActive(true);
		canClick = true;
		statusController.updateStatusWithKey("combat win");
		pickupCombatItemWithSuffix("WIN");
	}
	
	public void combatWasADraw () {
		combatIsOver = true;
		continueButton.SetActive(true);
		canClick = true;
		statusController.updateStatusWithKey("combat draw");
		pickupCombatItemWithSuffix("DRAW");
	}
	
	public void resetCanClick () {
		canClick = true;
	}
	
	public void swapCombatants () {
		// Both sides are set to NOT_MY_TURN first, and resetCurrentCombatant then moves the new
		// current side on.
		player.mode = BBCombatantMode.NOT_MY_TURN;
		enemy.mode = BBCombatantMode.NOT_MY_TURN;
		
		if (currentCombatant == player) {
			currentCombatant = enemy;
		} else {
			currentCombatant = player;
			foreach (BBPunchButton theButton in punchButtons) {
				theButton.showButton();
			}
		}
		
		resetCurrentCombatant();
	}
	
	public void resetCurrentCombatant () {
		// The enemy always resets with power 1.0, while the player uses the selected button's
		// power.
		float currentPower = attackPower;
		if (currentCombatant == enemy) {
			currentPower = 1.0f;
		}
		// After the reset, the combatant waits for a first tap, except for the enemy: startRound
		// begins its attack at once, without a tap.
		currentCombatant.resetWithPower(currentPower, () => {
			currentCombatant.mode = BBCombatantMode.WAITING_FOR_FIRST_TAP;
			updateButton();
			
			startRound();
		});
	}
	
	public void startRound () {
		if (currentCombatant == enemy) {
			enemy.startNextAction();
		} else {
			//Otherwise there's nothing to do here.
		}
	}
	
	public void turnOffAllButtons () {
		attackButton.SetActive(false);
		continueButton.SetActive(false);
		stopButton.SetActive(false);
		enemyAttackButton.SetActive(false);
	}
	
	/// <summary>
	/// On the enemy's turn only the enemy attack button is shown and canClick is left unchanged. On
	/// the player's turn, DOWNSWING and WAITING_FOR_FIRST_TAP allow taps at once, while UPSWING and
	/// COMPLETE allow them only after 0.25 seconds.
	/// </summary>
	public void updateButton () {
		turnOffAllButtons();
		
		if (currentCombatant == enemy) {
			enemyAttackButton.SetActive(true);
			return;
		}
		
		if (currentCombatant.mode == BBCombatantMode.DOWNSWING) {
			attackButton.SetActive(true);
			canClick = true;
		}
		if (currentCombatant.mode == BBCombatantMode.UPSWING) {
			stopButton.SetActive(true);
			Invoke("resetCanClick", 0.25f);
		}
		if (currentCombatant.mode == BBCombatantMode.WAITING_FOR_FIRST_TAP) {
			continueButton.SetActive(true);
			canClick = true;
		}
		if (currentCombatant.mode == BBCombatantMode.COMPLETE) {
			continueButton.SetActive(true);
			Invoke("resetCanClick", 0.25f);
		}
	}
	
	/// <summary>
	/// Selecting a button reruns the current combatant's reset with the new power.
	/// </summary>
	public void selectPunchButton (BBPunchButton theButton) {
		Debug.Log("selectPunchButton");
		foreach (BBPunchButton aButton in punchButtons) {
			aButton.deselect();
		}
		theButton.select();
		attackPower = theButton.power;
		
		resetCurrentCombatant();
	}
}
