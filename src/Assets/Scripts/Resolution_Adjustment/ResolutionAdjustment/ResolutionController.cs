using UnityEngine;

/// <summary>
/// Polls the screen size each LateUpdate and rebroadcasts BBAdjustToNewResolution after any change.
/// </summary>
public class ResolutionController : MonoBehaviour
{
	int lastScreenWidth;
	int lastScreenHeight;
	public GameObject visualRoot;
	
	public static bool isLandscape()
	{
		if(Screen.width > Screen.height)
		{
			return true;
		}	
		
		return false;
	}

	void bootstrap()
	{
		lastScreenWidth = Screen.width;
		lastScreenHeight = Screen.height;

		// Only the first run forces fullscreen. The key persists, so later launches skip this.
		if(PlayerPrefs.HasKey("ScreenRezHasBeenSet") == false) {
			// we haven't started up before, so automatically switch to fullscreen
			PlayerPrefs.SetString("ScreenRezHasBeenSet", "YES");
			setFullScreen(true);			
		} 
		
		ConsoleText.Log("screen: " + Screen.width + "x" + Screen.height);

		BBAnimationHelper.playOnNextFrame(this, delegate()
		{
		    adjustToNewRez();
		});
	}
	
	public static void setFullScreen(bool fullscreen)
	{
		Resolution[] res = Screen.resolutions;
		if(res.Length == 0) {
			return;	
		}
		
		// Takes the last listed resolution. An empty list leaves the mode unchanged.
		Resolution reso = res[res.Length - 1];
		Screen.SetResolution(reso.width, reso.height, fullscreen);
	}
	
	void LateUpdate()
	{
    	Debug.Log("Set Res: " + Screen.width + " / " + Screen.height);
		if(lastScreenWidth == Screen.width && lastScreenHeight == Screen.height)
		{
			// user didnt change the res around
			return;
		}
		
		
		// time to make the changes
		
		// good idea because the notifcation is sent,
		// and these will both be updated before any objects who can receive it
		// so every gameObject will be aware of the change
		
		lastScreenWidth = Screen.width;
		lastScreenHeight = Screen.height;

		// The adjustment runs a frame later, the same deferral bootstrap uses.
		BBAnimationHelper.playOnNextFrame(this, delegate()
		{
		    adjustToNewRez();
		});
	}

	public void adjustToNewRez()
	{
    	Debug.Log("adjustToNewRez: " + Screen.width + " " + Screen.height);

		string resolutionString = string.Empty + Screen.width + "x" + Screen.height;

        BBConfigManager.instance.addGameConfigEntryForKey(resolutionString, "currentscreenresolution");

		// Order is fonts first, then everything under visualRoot, then the master layout.
		BBFontController.instance.BBAdjustToNewResolution();
		visualRoot.BroadcastMessage("BBAdjustToNewResolution");
		BBMasterLayout.instance.BBAdjustToNewResolution();
	}
}
