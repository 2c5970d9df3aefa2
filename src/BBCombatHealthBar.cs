using UnityEngine;

public class BBCombatHealthBar : MonoBehaviour {
	public BBCombatant theCombatant;
	public UIFilledSprite theHealthBar;
	
	private void updateStats () {
		Debug.Log("update! "+theCombatant.combatantName+" "+theCombatant.health);
		float h = theCombatant.health;
		float m = theCombatant.maxHealth;
		
		float per = h/m;
		theHealthBar.fillAmount = per;
	}
}
