/*
 * Drives the scene backdrop. On Start it listens for mood and backdrop notifications, and each one
 * rereads the configured mood. When that mood differs from the current one, the four corner
 * colours of the main gradient tween to the mood's preset over the configured time, and each step
 * is copied onto the override gradient. changeBackdrop swaps the texture by name, while a backdrop
 * notification puts back the first entry of backdrops.
 */
using UnityEngine;

public class BBBackdropControl : MonoBehaviour {

	public Color  backdropColor = Color.black;

	private static BBBackdropControl sharedInstance = null;
	/// <summary>
	/// Finds the single instance in the scene on first use and caches it; when none exists it logs
	/// and returns null.
	/// </summary>
	public static BBBackdropControl instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBBackdropControl)) as BBBackdropControl;
				if (sharedInstance == null) {
					Debug.Log ("Could not locate a BBBackdropControl object. You have to have exactly one BBBackdropControl in the scene.");
					return null;
				}
			}
			return sharedInstance;
		}
	}



	public BBGradientQuad backdropGradient;
	public BBGradientQuad backdropOverrideGradient;

		public Texture[] backdrops;
	public string mood;


	void Start(){
		BBNotificationServer.instance.addObserver (gameObject, "BBMoodDidChange");
		BBNotificationServer.instance.addObserver (gameObject, "BBBackdropDidChange");
		// Applies the current config once at start, so the backdrop is correct before any
		// notification arrives.
		BBBackdropDidChange ();
	}

	void BBMoodDidChange(){
		BBBackdropDidChange ();
	}

	void BBBackdropDidChange(){
		// Both notifications end here: the mood is rechecked first, then the texture is reset to
		// backdrops[0].
		resetMood ();
		if (backdropGradient.renderer.material.mainTexture == backdrops [0]) {
			return;
		}
		
				backdropGradient.renderer.material.mainTexture = backdrops [0];
	}

	public void changeBackdrop(string backdropName){
		Debug.Log ("BACKDROP!! " + backdropName);
		//need to iterate across all available backdrops
		for (int i = 0; i < backdrops.Length; i++) {
			if(backdrops[i].name == backdropName){
				Debug.Log ("FOUND IT!  BACKDROP!22! " + backdrops[i].name);
				backdropGradient.renderer.material.mainTexture = backdrops[i];
				
				return;
			}
		}
	}

	public void resetMood(){
		setMood (BBConfigManager.instance.stringForKey ("mood"));
	}

	public void setMood(string newMood){
		if (newMood == null) {
			return;
		}    

		if (newMood == string.Empty) {
			return;
		}

		// An unchanged mood returns before StopAllCoroutines, so whatever is already running on
		// this component is left alone.
		if (mood == newMood) {
			return;
		}

		// Clears coroutines on this component before the new colour change starts.
		StopAllCoroutines ();

		mood = newMood;

		setColor ();
	}

	public void setColor(){
		// Each target colour comes from a preset key built from the mood name. Each start colour
		// is read from the gradient's current value, so a change that interrupts an earlier one
		// begins from wherever the colours stopped.
		float time = BBConfigManager.instance.floatForKey ("mood change time");
		
		Color cA = BBConfigManager.instance.colorForKey(BBConfigManager.configKeyWithPreset(mood,"mood","gradient A"));
		Color oldA = backdropGradient.colorA;
		
		Color cB = BBConfigManager.instance.colorForKey(BBConfigManager.configKeyWithPreset(mood,"mood","gradient B"));
		Color oldB = backdropGradient.colorB;

		Color cC = BBConfigManager.instance.colorForKey(BBConfigManager.configKeyWithPreset(mood,"mood","gradient C"));
		Color oldC = backdropGradient.colorC;
		
		Color cD = BBConfigManager.instance.colorForKey(BBConfigManager.configKeyWithPreset(mood,"mood","gradient D"));
		Color oldD = backdropGradient.colorD;
	
		BBAnimationHelper.lerpMe (this,time, 
		                          (float lerpValue)  =>
		                          {
			backdropGradient.colorA = Color.Lerp (oldA,cA,lerpValue);
			backdropGradient.colorB = Color.Lerp (oldB,cB,lerpValue);
			backdropGradient.colorC = Color.Lerp (oldC,cC,lerpValue);
			backdropGradient.colorD = Color.Lerp (oldD,cD,lerpValue);

			backdropOverrideGradient.colorA = backdropGradient.colorA;
			backdropOverrideGradient.colorB = backdropGradient.colorB;
			backdropOverrideGradient.colorC = backdropGradient.colorC;
			backdropOverrideGradient.colorD = backdropGradient.colorD;
			backdropOverrideGradient.updateColors();
			backdropGradient.updateColors();
		
		},
		() => {
			backdropGradient.colorA = cA;
			backdropGradient.colorB = cB;
			backdropGradient.colorC = cC;
			backdropGradient.colorD = cD;
			
			backdropOverrideGradient.colorA = backdropGradient.colorA;
			backdropOverrideGradient.colorB = backdropGradient.colorB;
			backdropOverrideGradient.colorC = backdropGradient.colorC;
			backdropOverrideGradient.colorD = backdropGradient.colorD;
			
			backdropGradient.updateColors();
			backdropOverrideGradient.updateColors();
		}



		);
	}
}
