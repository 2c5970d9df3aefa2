/*
 * Keeps the live character state and saves it. bootstrap loads the character from the JSON file
 * named by the "BBCharacterSavePathV2" preference, or starts a new one. It then registers for
 * notifications and posts "BBCharacterStateDidChange" on the next frame. Pause, focus loss, quit
 * and each section change post "BBSaveAllData", which leads to saveCharacter queueing a write to
 * "autosavev2" on IdleWorkQueue. Section changes are recorded as tags on the character, except the
 * first change after a load.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Text;
using System;

public class BBGameController : MonoBehaviour
{
	private static BBGameController sharedInstance = null;
	/// <summary>
	/// Logs and returns null when no controller exists, and callers below use the result without
	/// checking.
	/// </summary>
	public static BBGameController instance
	{
		get {
			// search for fresh if it does not exist or go null
			if (sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBGameController)) as BBGameController;
				if (sharedInstance == null)
				{
					Debug.Log("Could not locate a BBGameController object. You have to have exactly one BBGameController in the scene.");
				}
			}
			
			return sharedInstance;
		}
	}

	
	

	private static Action mc;

	public BBCharacter character;		/* these are the "stats" of the character in real time! This must be archived and saved at regular intervals, to maintain persistence. Please use simple data structures. */

//::::: ENEMY COMBAT STATS 
	public string currentEnemyID = String.Empty;
	public string currentEnemyName = String.Empty;
	public int currentEnemyHealth = 0;
	public int currentEnemyMaxHealth = 0;
	public int currentEnemyAttack = 0;
	public int currentEnemyDefend = 0;
	public BBHashTable currentEnemyRecord;

	
	public int currentEnemyMissCount;
	public int currentPlayerMissCount;

	public string lastSavedName = string.Empty;

	public List<string> allSavedGames = new List<string>();

	public ParticleSystem rain;


	public void setRaining(bool active)
	{
		if(active == true)
			rain.Play(true);
		else
			rain.Stop(true);
	}



	public void bootstrap()
	{
		loadCharacter();
		
		// Each registered name matches a method of the same name on this class.
		BBNotificationServer.instance.addObserver(gameObject,"BBTurntoWasPressed");
		BBNotificationServer.instance.addObserver(gameObject,"BBCurrentSectionWillChangeInBook");
		BBNotificationServer.instance.addObserver(gameObject,"BBCurrentSectionDidChangeInBook");
		BBNotificationServer.instance.addObserver(gameObject,"BBSaveAllData");
		
		
		BBAnimationHelper.playOnNextFrame(this,delegate { 
			
			BBNotificationServer.instance.postNotification("BBCharacterStateDidChange");
			
		});
		
		
	}

	public void OnApplicationPause(bool paused)
	{


	// These handlers post the notification instead of calling saveCharacter, so every save goes
	// through the same BBSaveAllData path.
	if(paused == true)
		BBNotificationServer.instance.postNotification("BBSaveAllData");
	
	}

	public void OnApplicationQuit()
	{

	BBNotificationServer.instance.postNotification("BBSaveAllData");
	}


	void OnApplicationFocus(bool focused)
	{

	if(focused == false)
		BBNotificationServer.instance.postNotification("BBSaveAllData");

	}


	public void BBSaveAllData() // autosave 
	{
		saveCharacter();

	}

	public void goBack()
	{
		BBMasterLayout.instance.goBack();
	}

	public void restart()
	{
		// Clearing the saved path makes the next loadCharacter start a new character. The autosave
		// file stays on disk, and scene 0 is then reloaded.
		PlayerPrefs.DeleteKey("BBCharacterSavePathV2");
		Application.LoadLevel(0);
	}
	
	public void BBTurntoWasPressed()
	{
		character.applyTag("purgeTemporaryItems",string.Empty);
		BBNotificationServer.instance.postNotification("BBCharacterStateDidChange");
	}
	
	
	public void BBCurrentSectionWillChangeInBook()
	{

	}
	
	public void BBCurrentSectionDidChangeInBook()
	{
		
		// Skips the first section change after a load, so the restored section is neither tagged
		// again nor saved. The flag is then cleared, so later changes are recorded. New characters
		// start with it false.
		if(character.justLoaded == true)
		{
			character.justLoaded = false;
			return;
		}
		
		setCurrentSectionInCharacter();
		
		BBNotificationServer.instance.postNotification("BBSaveAllData");

	}
	
	
	
	
	public void setCurrentSectionInCharacter()
	{
		// For section 12, the tag has type "section", value "12" and tagID "sectionTag_12", so
		// each section has one fixed tag ID.
		BBHashTable record = new BBHashTable();
		record["type"] = "section";
		record["value"] = BBBookController.instance.currentSectionID.ToString();
		record["tagID"] = "sectionTag_" + BBBookController.instance.currentSectionID.ToString();
		character.applyTag(record);
		
	}

	
	
//::::::::::::::::::::::::::::::::::::::::::::::::: SAVING AND LOADING 
	
	
	public void loadCharacter()
	{
		// An empty preference means no save has finished yet.
		string lastSaved = PlayerPrefs.GetString("BBCharacterSavePathV2",string.Empty);
		if(lastSaved.Length == 0)
		{
			Debug.Log("lastSaved.Length = 0 load new");
			character = new BBCharacter();
			character.justLoaded = false;
			return;
			
			// we can either get the last save or default to the initial character data. 
		}
		
		
		
		
		
		string JSONString = BBSystemHelper.stringWithContentsOfFile(BBSystemHelper.documentFilePath(lastSaved));
		
		
		// A missing or empty file also falls back to a new character.
		if(JSONString == null || JSONString.Length == 0)
		{
			Debug.Log("no save file at path! " + lastSaved);
			
			character = new BBCharacter();
			character.justLoaded = false;
		}
		else
		{
			
			Debug.Log("save file found.. loading character ");

			
			// If decoding gives null, the new character stays unloaded. A top-level JSON value of
			// another type makes the cast throw.
			BBArrayList body = (BBArrayList)BBJSONParser.JsonDecode(JSONString);
			character = new BBCharacter();
			if(body != null)
			{
				character.loadTags( body );
				character.reloadCharacterAtJumpback();
			}
		}
		
		
	}
	
	
	public void loadCharacterAtFile(string fileName)
	{
		
	}
	
	
	public void saveCharacter()
	{
		// serializiaton of character object
		
		string saveFileName = "autosavev2";
		
		// The file is written and the path preference set only when the queued action runs, and
		// the character is serialized then, not when saveCharacter is called.
		Action saveAction = delegate {
			
			
			BBSystemHelper.saveStringToFile(  BBJSONParser.JsonEncode( character.archiveRepresentation() ) ,BBSystemHelper.documentFilePath(saveFileName));
			PlayerPrefs.SetString("BBCharacterSavePathV2",saveFileName);
			
		};
		IdleWorkQueue.addAction(saveAction);
		
		
	}
	
	
	
	
	public void resetCharacter()
	{

		// Deletes every file in the documents directory whose name starts with "step_" (ordinal
		// match), leaving the autosave untouched. It then starts a new character tagged with the
		// current section.
		List <string> allFiles = BBSystemHelper.allFilesInDocumentDirectory();
		
		
		for(var i=0;i<allFiles.Count;i++)
		{
			string fileName = BBSystemHelper.lastPathComponent(allFiles[i]);
			
			if(fileName != null && fileName.StartsWith("step_", StringComparison.Ordinal))
				BBSystemHelper.removeFileAtPath(allFiles[i]);
		}




		character = new BBCharacter();
		setCurrentSectionInCharacter();
		BBNotificationServer.instance.postNotification("BBCharacterStateDidChange");

	}

}
