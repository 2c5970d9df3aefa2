using UnityEngine;

public class BBActionCheckForNewMM : MonoBehaviour
{
	private void OnClick()
	{
		this.performAction();
	}

	/// <summary>
	/// Reloading the current scene restarts from its first step instead of moving elsewhere.
	/// </summary>
	private void performAction()
	{
		// this should kick us back into the beginning so we can check for a new mainmenu.plist BBManifest
		Application.LoadLevel(Application.loadedLevelName);
	}
}
