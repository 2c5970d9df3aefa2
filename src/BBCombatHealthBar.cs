/*
 * Sets the bar's fill to health divided by maxHealth on each updateStats message; for example, 30
 * of 120 gives 0.25.
 */
using UnityEngine;

public class BBCombatHealthBar : MonoBehaviour {
	public BBCombatant theCombatant;
	public UIFilledSprite theHealthBar;
	
	private void updateStats () {
		Debug.Log("update! "+theCombatant.combatantName+" "+theCombatant.health);
		float health = theCombatant.health;
		float maxHealth = theCombatant.maxHealth;
		
		theHealthBar.fillAmount = health/maxHealth;
	}
}
