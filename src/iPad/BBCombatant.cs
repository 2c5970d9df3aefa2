using System;
using UnityEngine;

/// <summary>
/// One fighter in ring combat. Stats come from the book or the player, and taps step the mode
/// through downswing, upswing and completion.
/// </summary>
public class BBCombatant : MonoBehaviour
{
	public float strikeRadius = 10.0f;
	public float luckRadius = 20.0f;
	public float maxDamage = 2.0f;

	public int skill;
	public int health;
	public int maxHealth;
	public int luck;

	public string combatantName;

	public int hitCount;
	public int totalDamageTaken;

	public BBCombatantMode mode;
	public BBRingDownswing downswingControl;
	public BBRingUpswing upswingControl;
	public BBRingCenter luckRing;
	public BBRingCenter strikeRing;
	public BBFacePuncher facePuncher;

	public float power;		// BBCombatantMode: downswing

	public Action attackDidFinishAction;

	public void Start()
	{
	}

	public void setupWithEnemyID(string enemyID)
	{
		BBHashTable enemyHash = BBBookController.instance.book.gameObjectWithID(enemyID);

		this.combatantName = enemyHash["name"] as string;
		this.skill = BBSystemHelper.intFromHashObject(enemyHash["attackValue"]);
		this.health = BBSystemHelper.intFromHashObject(enemyHash["lifeValue"]);
		this.maxHealth = this.health;
		this.luck = 7; // for now we're going to say that all enemies are equally lucky
		// The int from config is kept as a float for the rounding in applyDamageWithPower.
		this.maxDamage = BBConfigManager.instance.intForKey("combat enemy max damage");
		this.hitCount = 0;
		this.totalDamageTaken = 0;
	}

	public void setupWithPlayer()
	{
		BBCharacter character = BBGameController.instance.character;

		this.combatantName = character.playerName;
		this.skill = character.inventoryItemQuantity(character.attackID());
		this.health = character.inventoryItemQuantity(character.lifeID());
		// The player's maximum comes from the life item's maximum, not from the current health.
		this.maxHealth = character.maxForGameID(character.lifeID());
		this.luck = character.inventoryItemQuantity(character.luckID());
		this.maxDamage = BBConfigManager.instance.intForKey("combat player max damage");
		this.hitCount = 0;
		this.totalDamageTaken = 0;
	}

	// power = [0.0, 1.0]
	public void applyDamageWithPower(float power)
	{
		// result = [0, maxDamage]
		int result = (int)Mathf.Round(power * maxDamage);

		// With maxDamage 2, power 0.3 rounds to 1 and 0.2 to 0. Health is not clamped and can drop
		// below zero.
		this.health -= result;
		this.totalDamageTaken += result;
		this.hitCount += 1;
	}

	public void resetWithPower(float powerFactor, Action completion)
	{
		this.power = powerFactor;

		// setup player
		this.resetForCombat(completion);
	}

	public void resetForCombat(Action completion)
	{
		// setup player
		this.downswingControl.moveToStart(completion);
		// Ring fill grows as power drops: with luckRadius 20 and power 0.5, fill is 2 * 40 / 360,
		// about 0.22. Power must be above zero.
		this.luckRing.startFill = (1.0f / power) * (luckRadius * 2) / 360.0f;
		this.luckRing.startAtAngle = this.downswingControl.strikeCenter;
		this.luckRing.moveToCenter();
		this.strikeRing.startFill = (1.0f / power) * (strikeRadius * 2) / 360.0f;
		this.strikeRing.startAtAngle = this.downswingControl.strikeCenter;
		this.strikeRing.moveToCenter();
	}
	
	public void startNextAction()
	{
		// COMPLETE matches no branch either, so taps after completion are ignored.
		if (this.mode == BBCombatantMode.NONE)
			return;

		if (this.mode == BBCombatantMode.WAITING_FOR_FIRST_TAP)
		{
			this.startDownswing();
		}
		else if (this.mode == BBCombatantMode.DOWNSWING)
		{
			this.startUpswing();
		}
		else if (this.mode == BBCombatantMode.UPSWING)
		{
			this.stopSwing();
		}
	}

	private void startDownswing()
	{
		// The downswing reaching its stop starts the upswing on its own, so the second tap is
		// optional.
		this.mode = BBCombatantMode.DOWNSWING;

		// override the maxAngleReachedAction
		this.downswingControl.maxAngleReachedAction = () => { this.downswingHitMax(); };

		// start the downswing
		this.downswingControl.startDownswing();
	}

	public bool didHit()
	{
		// you need to hit the ring at least once to begin the attack.  How accurately did you do?
		float degrees = this.upswingControl.degreesFromStrike();
		// The hit window scales with 1/power like the strike ring: radius 10 at power 0.5 accepts
		// up to 20 degrees.
		if (degrees <= strikeRadius / power)
			return true;

		// if we round, this means that you didn't hit it exactly.  Better luck next time!
		return false;
	}

	public bool wasLucky()
	{
		// you have the chance to apply damage the on upswing!
		float degrees = this.upswingControl.degreesFromStrike();
		// The luck window is wider than the strike window, so every hit also counts as lucky.
		if (degrees <= luckRadius / power)
			return true;

		return false;
	}

	private void downswingHitMax()
	{
		// pop the next action!
		this.startUpswing();
	}

	private void startUpswing()
	{
		this.mode = BBCombatantMode.UPSWING;
		// Reached from both the tap and the max-angle callback, so the downswing is stopped here
		// for both paths.
		this.downswingControl.stopDownswing();	// to put it away

		// build the upswing
		this.upswingControl.maxAngleReachedAction = () => {
			this.mode = BBCombatantMode.COMPLETE;
			this.attackDidFinishAction();
		};

		// start the upswing
		this.upswingControl.power = this.power;

		this.upswingControl.startUpswing();
	}

	private void stopSwing()
	{
		// player pressed a second time, we move immediately to COMPLETE
		this.upswingControl.stopUpswing();
		// Mode is set before the callback runs, so the callback sees COMPLETE.
		this.mode = BBCombatantMode.COMPLETE;

		// notify the delegate that we're finished - full upswing
		if (this.attackDidFinishAction != null)
			this.attackDidFinishAction();
	}
}
