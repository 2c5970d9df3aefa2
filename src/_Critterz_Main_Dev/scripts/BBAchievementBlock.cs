/*
 * Shows an achievement notice in a fixed 150-high block. It fills the "achievement gained"
 * template from config with the achievement's description, or uses the bare description if that
 * template is missing, and it sets the matching sprite.
 */
using UnityEngine;

public class BBAchievementBlock : BBBelreLinPrefab {
	public BBTextMeshWordWrap label;
	public UISprite achievementSprite;
	public UISprite outlineSprite;
	public GameObject quad;

	protected BBTextBuilder rawContent = new BBTextBuilder();

	public override float blockHeight() {
		return 150f;
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		// Reacts only to the "achievement" action and reads the achievement ID from the chunk's
		// "value" entry.
		if (action != "achievement") return false;

		string achievementID = chunk["value"] as string;

		Debug.Log("ACHIEVE!!! " + achievementID);

		string content = BBConfigManager.instance.stringForKey("achievement gained");

		if (content != null) {
			rawContent.handleText(content.Replace("<insert>", BBAchievementController.instance.descriptionForID(achievementID)));
		} else {
			rawContent.handleText(BBAchievementController.instance.descriptionForID(achievementID));
		}
		label.setContent(rawContent.stringValue());
		achievementSprite.spriteName = BBAchievementController.instance.spriteNameForID(achievementID);
		return true;
	}
	
	public override void resetOrientationValues() {
		base.resetOrientationValues();
	}
}
