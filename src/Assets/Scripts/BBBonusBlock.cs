/*
 * Passes every chunk to a BBTextBuilder, logging its value, and reports whether the builder
 * handled the tag.
 */
using UnityEngine;

public class BBBonusBlock : BBBelreLinPrefab {
	
	protected BBTextBuilder rawContent = new BBTextBuilder();
	
	public override void prefabShouldShow() {
		Debug.Log("BBBonusBlock prefabShouldShow");
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		Debug.Log ("BONUS: " + chunk["value"]);
		if(rawContent.handleTag(action, chunk)) {
			return true;
		}
		return false;
	}
	
	
}
