/*
 * Copies the combatant's name into the label on each updateStats message.
 */
using UnityEngine;

public class BBCombatName: MonoBehaviour {
	public BBCombatant theCombatant;
	public TextMesh theLabel;
	
	private void updateStats () {
		theLabel.text = theCombatant.combatantName;
	}
}
