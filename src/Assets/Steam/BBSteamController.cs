using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Steamworks;

class BBSteamController : MonoBehaviour
{
    List<string> allStatIds = new List<string>();
	bool statsNeedToBeStored = false;
	
    public bool steamIsAvailable = false;

    // static singleton property
    static BBSteamController sharedInstance = null;
    /// <summary>
    /// Returns null when the scene has no instance. The lookup repeats on each access until one is
    /// found.
    /// </summary>
    public static BBSteamController instance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBSteamController)) as BBSteamController;
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBSteamController object. You have to have exactly one BBSteamController in the scene.");
                    return null;
                }
            }
            return sharedInstance;
        }
    }


	public void startupSteam()
	{
		ConsoleText.Log("[STEAM] startupSteam");
		if(!steamIsAvailable) {
			ConsoleText.Log("[STEAM] steam is not logged in");
			return;
		}
		
		StartCoroutine(storeStatsSometimes());
		
		ConsoleText.Log("[STEAM] RequestCurrentStats: " + SteamUserStats.RequestCurrentStats());
	}
	
	/// <summary>
	/// Batches StoreStats: at most one store every 5 seconds, and only after a stat or achievement
	/// changed. The flag clears before queuing, so changes made meanwhile trigger another store.
	/// </summary>
	IEnumerator storeStatsSometimes()
	{
		while(true) {
			yield return new WaitForSeconds(5);
			
			if(statsNeedToBeStored == false) {
				continue;
			}
			
			statsNeedToBeStored = false;
			IdleWorkQueue.addAction(delegate() {
				storeStats();
			});
		}
	}
	
	public void statDidIncrement( string statID)
	{
		if(!steamIsAvailable) {
			return;
		}
		
		// allStatIds is filled only by loadUserStats, so increments before that load are dropped.
		if(allStatIds.Count == 0) // practical identity with !Steam_IsLoggedOn()
		{ 
			return;
		}
		
		if(allStatIds.Contains( statID ) == false) {
			return;
		}
		
		// Sends the absolute quantity, not a delta, so repeating a call sets the same value again.
		ConsoleText.Log("[STEAM] incrementStat: " + statID);
		// push to steam
		if(SteamUserStats.SetStat(statID, BBAchievementController.instance.itemQuantity(statID))) // success
		{ 
			ConsoleText.Log("[STEAM] stat incremented successfully");
			statsNeedToBeStored = true;
		}
		else {
			ConsoleText.Log("[STEAM] stat failed");
		}
	}
	
    public static void gainAchievement(string achievementID)
    {
	    if(!instance.steamIsAvailable) {
	      return;
	    }
		
		ConsoleText.Log("[STEAM] gain steam achievement: " + achievementID);
	    if(SteamUserStats.SetAchievement(achievementID)) { // synchronous
	      ConsoleText.Log("[STEAM] achievement gained successfully");
	      // A successful set only marks stats dirty. The upload happens in storeStatsSometimes.
	      instance.statsNeedToBeStored = true;
	    }
	    else {
	      ConsoleText.Log("[STEAM] achievement failed");
	    }
    }


    public static void storeStats()
    {
	    // Being static, this checks SteamManager.Initialized rather than steamIsAvailable.
	    if ( !SteamManager.Initialized )
	        return;

	    if(SteamUserStats.StoreStats()) {
	        ConsoleText.Log("[STEAM] stats stored successfully");
	    }else{
	        ConsoleText.Log("[STEAM] store stats failed");
	    }
    }



    /// <summary>
    /// Copies achievements Steam reports as unlocked into the local controller. Then it registers
    /// each note's gameID as a stat and seeds its local quantity from Steam.
    /// </summary>
    public void loadUserStats()
    {
	    if (!steamIsAvailable) {
	        return;
	    }
		
		ConsoleText.Log("Received stats and achievements from Steam");

	      List<string> newlyAchieved = new List<string>();
	      
	      for(int i = 0; i < BBAchievementController.instance.allAchievementIDs.Count ; i++) {
	        bool alreadyHaveIt = false;
	        string id = BBAchievementController.instance.allAchievementIDs[ i ];
	        // A failed lookup is logged and skipped. Only achievements reported as unlocked are
	        // gained.
	        bool bSuccess = SteamUserStats.GetAchievement( id, out alreadyHaveIt );
	        if ( bSuccess ) {
	          if ( alreadyHaveIt ) {
	            // Unlock the archievement
	            
				ConsoleText.Log("achievement unlocked: " + id);
	            
				BBAchievementController.instance.gainAchievementSilently( id );
				newlyAchieved.Add( id );
	          }
	        }else{
	          Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + id + "\nIs it registered in the Steam Partner site?");
	        }
	      }
	      
	      BBAchievementController.instance.updateSteamAchievements( newlyAchieved );
	      

	      BBArrayList allNotes = BBBookController.instance.book.gameObjectsOfType("note");

	      for (int i = 0; i < allNotes.Count; ++i )
	      {

	        BBHashTable note = allNotes[ i ] as BBHashTable;
	        string noteID = note["gameID"] as string;
	        
			ConsoleText.Log("loaded Stat: " + noteID);

	        // Registering here is what lets statDidIncrement send this ID. Running this again adds
	        // duplicates, which Contains tolerates.
	        allStatIds.Add(noteID);
	        
	        int itemValue = 0;
	        SteamUserStats.GetStat(noteID, out itemValue );


			BBAchievementController.instance.setItemQuantity(noteID, itemValue);
	      }
    }
}
