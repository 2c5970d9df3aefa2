/*
 * Adds no members and behaves exactly as its BBTurntoBlock base.
 */
using UnityEngine;

public class BBMeleeOptionBlock : BBTurntoBlock {
	
}
