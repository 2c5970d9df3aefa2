/*
 * Fades a UISprite's alpha to fixed levels (0.25, 0.5, 0.75, 1) or to clear, with a default time
 * of 0.35 seconds. Static shortcuts forward to the single scene instance. Each fade starts from
 * the sprite's current alpha, and clearing deactivates the sprite once the fade ends.
 */
using UnityEngine;

public class BBBlackoutPanel : MonoBehaviour {

	public UISprite blackoutSprite;

	private static BBBlackoutPanel sharedInstance = null;
	/// <summary>
	/// Finds the single instance in the scene and caches it; when none exists it logs and returns
	/// null.
	/// </summary>
	public static BBBlackoutPanel instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBBlackoutPanel)) as BBBlackoutPanel;
				if (sharedInstance == null) {
					Debug.Log ("Could not locate a BBBlackoutPanel object. You have to have exactly one BBBlackoutPanel in the scene.");
				}
			}
			return sharedInstance;
		}
	}

	public static void quarterBlack()
	{
		instance.goToBlack (0.25f, 0.35f);
	}


	public static void halfBlack()
	{
		halfBlack (0.35f);
	}

	public static void threeQuarterBlack()
	{
		instance.goToBlack (0.75f, 0.35f);
	}

	public static void fullBlack()
	{
		fullBlack (0.35f);
	}

	public static void clear()
	{
		clear (0.35f);
	}

	public static void halfBlack(float time)
	{
		instance.goToBlack (0.5f, time);
	}

	public static void fullBlack(float time)
	{
		instance.goToBlack (1f, time);
	}

	public static void clear(float time)
	{
		instance.goToClear (time);
	}

	public void goToBlack(float alpha, float time)
	{	
		Color theColor = blackoutSprite.color;
		float startAlpha = theColor.a;
		
		theColor.a = startAlpha;

		blackoutSprite.color = theColor;
		// The sprite is activated before the tween starts, so the fade is visible from its first
		// step, even if a clear had hidden it.
		blackoutSprite.gameObject.SetActive (true);

		BBAnimationHelper.lerpMe (this, time, 
		                          (float lerpValue) => {
			theColor.a  = Mathf.Lerp(startAlpha,alpha,lerpValue);
			blackoutSprite.color = theColor;},
		() => { } );
	}

	public void goToClear(float time)
	{	
		Color theColor = blackoutSprite.color;
		float startAlpha = theColor.a;
		
		BBAnimationHelper.lerpMe (this, time, 
		                          (float lerpValue) => {
			theColor.a = Mathf.Lerp(startAlpha,0f,lerpValue);
			blackoutSprite.color = theColor;
		},
		() => {
			// Deactivating only after alpha reaches zero lets the fade play out fully; goToBlack
			// turns the sprite back on.
			blackoutSprite.gameObject.SetActive(false);
			
		});
	}
}
