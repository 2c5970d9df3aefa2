/*
 * Starts the level named by levelName, first making sure Android expansion (OBB) data can be
 * reached. Start takes one of three paths: it loads after loadDelay if the "OBBFileLoadCheck"
 * resource already loads, fetches and polls for that resource on Android, or loads directly on
 * other platforms. fullscreen and windowed switch the display mode, then go through forceRez or
 * straight to doLoad.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour
{
	public string levelName = "mainScene";
	private string forceRezWidth;
	private string forceRezHeight;
	private string forceFullScreen;
	public float loadDelay = 0.1f;

	void Start()
	{
		// Android Devices: Nexus 7 (2012 and 2013) and "Samsung Galaxy S3, Sprint" require loading the .obb file to 
		if (Resources.Load("OBBFileLoadCheck"))
		{
			// Invoke finds the method by its name as a string, so renaming doLoad or forceRez
			// silently breaks these delayed calls.
			this.Invoke("doLoad", loadDelay);
		}
		else if(GooglePlayDownloader.RunningOnAndroid())
		{
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			Debug.Log("Checking for OBB file");
			// Without an external storage path, nothing after this schedules a load, so the level
			// is never started.
			if (expPath == null)
			{
				Debug.Log("External storage is not available!");
			}
			else
			{
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				if (mainPath == null)
				{
					GooglePlayDownloader.FetchOBB();
				}
				// Start the Coroutine to load the level async after we check for the OBB
				StartCoroutine(CoroutineLoadLevel());
			}
		}
		else
		{
			this.Invoke("doLoad", loadDelay);
		}
	}
	
	public void fullscreen() {		
		Debug.Log("force fullscreen");
		Screen.fullScreen = true;
		
		// force the rez
		if (forceRezWidth != null && forceRezHeight != null) {
			// On the resize path forceRez loads the level itself, so each path ends in exactly one
			// doLoad.
			this.Invoke("forceRez", 2.0f);
		} else {
			this.Invoke("doLoad", loadDelay);
		}
	}
	
	// testing hack
	public void windowed() {
		Debug.Log("force windowed");
		Screen.fullScreen = false;
		// force the rez
		if (forceRezWidth != null && forceRezHeight != null) {
			this.Invoke("forceRez", 2.0f);
		} else {
			this.Invoke("doLoad", loadDelay);
		}
	}
	
	public void forceRez() {
		if (forceRezWidth != null && forceRezHeight != null) {
			Debug.Log("force rez: " + forceRezWidth + " " + forceRezHeight);
			int forceRezWidthInt = BBSystemHelper.intFromHashObject(forceRezWidth);
			int forceRezHeightInt = BBSystemHelper.intFromHashObject(forceRezHeight);
			Screen.SetResolution (forceRezWidthInt, forceRezHeightInt, Screen.fullScreen);
		}
		this.Invoke("doLoad", loadDelay);
	}
	
	// Auxiliary functions
	public void doLoad()
    {
        Application.LoadLevelAsync(levelName);
	}
	
		
	protected IEnumerator CoroutineLoadLevel() {
        bool testResourceLoaded = false;
		// Polls every half second with no limit until the check resource can be loaded, then loads
		// the level.
		while (!testResourceLoaded) {
			yield return new WaitForSeconds(0.5f);
			if (Resources.Load("OBBFileLoadCheck") != null) { 
               testResourceLoaded = true;
			}
		}		
        doLoad();
    }
}
