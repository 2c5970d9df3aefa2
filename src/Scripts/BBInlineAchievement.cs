/*
 * Shows an achievement as an inline image, using the "achievement image" config value as the
 * picture and a per-achievement sprite as the icon. Other actions go to BBInlineImage.
 */
using UnityEngine;
using AssemblyCSharp;

public class BBInlineAchievement : BBInlineImage {
	public UISprite achievementIcon;
	
	public float spriteScaleFactor = 0.5f;
	
	public float bHeight = 100f;
	
	public override float blockHeight() {
		return this.bHeight;
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk)
	{
		if(action == "achievement") {
			Debug.Log(chunk["value"] as string);
			this.setImage(BBConfigManager.instance.stringForKey("achievement image"));
		
			// The chunk value is a config key whose string is the achievement ID, and ".png" is
			// stripped from the resulting sprite name.
			this.achievementIcon.spriteName = BBAchievementController.instance.spriteNameForID(BBConfigManager.instance.stringForKey(chunk["value"] as string)).Replace(".png","");
			
			this.achievementIcon.MakePixelPerfect();
		
			this.achievementIcon.transform.localScale = this.achievementIcon.transform.localScale * this.spriteScaleFactor;
			return(true);
		}
		
		return(base.performActionOnPrefabWithChunk(action, chunk));
		
	}
	
	public override void setImagePosition() {
		base.setImagePosition();
	}
	
}
