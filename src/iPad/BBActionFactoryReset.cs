using UnityEngine;
using System.Collections.Generic;

public class BBActionFactoryReset : MonoBehaviour
{
	private void OnClick()
	{
		// The confirmation popup appears half a second after the click.
		base.Invoke("showPopup", 0.5f);
	}

	private void showPopup()
	{
		BBPopupPanel popup = BBPopupPanel.mainPopup();
		popup.setMainContent("This will sandblast the install, returning it as close to factory defaults as possible");
		popup.setButtonLabel(0, "Sounds like fun!");
		popup.setButtonAction(0, () => { this.okDidPress(); });
		popup.setButtonLabel(1, "What?! NO!");
		popup.setButtonAction(1, () => { this.noDidPress(); });
		popup.show();
	}

	public void okDidPress()
	{
		// this is the point of no return.  Looks like we're going back to level 1.
		this.resetFiles();
		PlayerPrefs.DeleteAll();

		// throw them back to the main menu
		BBGameController.instance.Invoke("restart", 0.5f);
	}

	/// <summary>
	/// Cancelling leaves files and preferences untouched.
	/// </summary>
	public void noDidPress()
	{
	}

	public void resetFiles()
	{
		// find all the files in a directory and delete them.
		List<string> allDocumentFiles = BBSystemHelper.allFilesInDocumentDirectory();
		// Deletes every file the helper lists; an empty list does nothing.
		for (int i = 0; i < allDocumentFiles.Count; ++i)
		{
			BBSystemHelper.removeFileAtPath(allDocumentFiles[i]);
		}
	}
}
