/*
 * Tracks how many of each game item the player holds and decides when achievements are earned.
 * Item counts live in one lowercase-keyed table that serves as both the inventory and the
 * achievement record, with an earned achievement stored as an extra "<id>_hasgained" entry.
 * Pickups increment counts, and each pickup re-runs every achievement expression from the book
 * against those counts. Newly met achievements are marked, shown as a popup through the master
 * layout, and reported to Steam. The table is loaded from a JSON file once at bootstrap and
 * written back on a save notification.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BBAchievementController : MonoBehaviour {
	
	
	// SINGLETON -----------------------
	private static BBAchievementController sharedInstance = null;
	/// <summary>
	/// Lazily finds the scene's one controller on first access and caches it; if none exists it
	/// logs and returns null, and the next access searches again.
	/// </summary>
	public static BBAchievementController instance{
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(BBAchievementController)) as BBAchievementController;
				if (sharedInstance == null){
					Debug.Log("Could not locate a BBAchievementController object. You have to have exactly one BBAchievementController in the scene.");
				}
				
			}
			return sharedInstance;
		}
	}
	// END SINGLETON -------------------
	
	
	BBLogicEvaluator evaluator ;
	
	/// <summary>
	/// Makes loadItems run once, so the ID list and the table are not filled a second time.
	/// </summary>
	bool didLoadItems = false;
	/// <summary>
	/// Achievement records from the book, fetched lazily by whichever method needs them first and
	/// never refreshed afterwards.
	/// </summary>
	BBArrayList listOfAchievements;
	/// <summary>
	/// Keys are lowercased game IDs plus "&lt;id&gt;_hasgained" markers; values are counts, read
	/// back as int.
	/// </summary>
	BBHashTable allItemsCollected = new BBHashTable();

	public string achieveSection = "achievementDisplay";
	public GameObject achieveCardPrefab;
	
	/// <summary>
	/// Filled and sorted in loadItems; a card's position in this list becomes its displayed number.
	/// </summary>
	public List<string> allAchievementIDs = new List<string>();
	

	/// <summary>
	/// Order matters: the saved counts and the ID list are ready before anything else runs, and
	/// Steam is started half a second later, after the notification observer is in place.
	/// </summary>
	public void bootstrap(){
		loadItems();
		BBNotificationServer.instance.addObserver(this.gameObject, "BBSaveAllData");
		BBAnimationHelper.playAfterDelay(this, 0.5f, () => {
			BBSteamController.instance.startupSteam();
		});
	}
	
	/// <summary>
	/// Runs when the BBSaveAllData notification arrives, a name that matches this method.
	/// </summary>
	public void BBSaveAllData(){
		saveItems();
	}
	
	
	
	/// <summary>
	/// Any pickup can complete an achievement, so every expression is re-checked right after the
	/// count changes.
	/// </summary>
	public void pickupItemWithID(string gameID, int count){
		incrementItem(gameID, count);
		checkAllAchievements();
	}
	
	/// <summary>
	/// Call order matters: startInjectionList opens a fresh list, the three config tags supply the
	/// title, subtitle and ID, the named section tag adds the achievement display, and injectTags
	/// applies them all together.
	/// </summary>
	public void showPopupForGameID(string gameID){
		BBMasterLayout.instance.startInjectionList();
		BBHashTable titleTag = new BBHashTable();
		titleTag["type"] = "config";
		titleTag["configKey"] = "achievementTitle";
		titleTag["configValue"] = titleForID(gameID);
		BBMasterLayout.instance.addInjectionTag(titleTag);
		
		BBHashTable subtitleTag = new BBHashTable();
		subtitleTag["type"] = "config";
		subtitleTag["configKey"] = "achievementSubtitle";
		subtitleTag["configValue"] = descriptionForID(gameID);
		BBMasterLayout.instance.addInjectionTag(subtitleTag);

		BBHashTable idTag = new BBHashTable();
		idTag["type"] = "config";
		idTag["configKey"] = "achievementId";
		idTag["configValue"] = gameID;
		BBMasterLayout.instance.addInjectionTag(idTag);
		
		
		BBMasterLayout.instance.addInjectionTag("includeNamedSection", achieveSection);
		
		BBMasterLayout.instance.injectTags();
	}
	
	/// <summary>
	/// Counts the image as collected without re-checking achievements.
	/// </summary>
	public void pickupImageWithID(string gameID){
		incrementItem(gameID, 1);
		
	}

	/// <summary>
	/// Keeps Steam in step with local progress: each achievement marked here but absent from the
	/// given Steam list is sent to Steam again, and none is ever removed.
	/// </summary>
	public void updateSteamAchievements(List<string> currSteamAchievements){
		if(listOfAchievements == null){
			listOfAchievements = BBBookController.instance.book.gameObjectsOfType("achievement");
		}
		
		for(int i=0;i< listOfAchievements.Count; i++){
			BBHashTable achievementRecord = listOfAchievements[i] as BBHashTable;
			
			string achievementID = achievementRecord["gameID"] as string;
		
			string resultKey = achievementID + "_HASGAINED";
		
			if(allItemsCollected.ContainsKey(resultKey.ToLower())){
				if(currSteamAchievements.Contains(achievementID)) {
					//do nothing
				}
				else{
					//we have it, but Steam doesn't, upgrade our Steam to match our local
					BBSteamController.gainAchievement(achievementID);
				}
				
				
			}
			
		}
	}
	
	/// <summary>
	/// Achievements already marked "_hasgained" are skipped, so a popup and a Steam call happen at
	/// most once per achievement. The marker is written before the popup so later checks see it.
	/// </summary>
	public void checkAllAchievements(){
		
		if(listOfAchievements == null){
			listOfAchievements = BBBookController.instance.book.gameObjectsOfType("achievement");
		}
		
		for(int i=0;i< listOfAchievements.Count; i++){
			BBHashTable achievementRecord = listOfAchievements[i] as BBHashTable;
			
			string achievementID = achievementRecord["gameID"] as string;
		
			string resultKey = achievementID + "_HASGAINED";
		
			if(allItemsCollected.ContainsKey(resultKey.ToLower())){
				continue;
			}
			
			if(didGainAchievement(achievementRecord)){
			
				incrementItem(resultKey.ToLower(), 1); // mark it down in memory
				// The popup receives the lowercased ID, while Steam receives the ID exactly as the
				// book spells it.
				showPopupForGameID(achievementID.ToLower());
				BBSteamController.gainAchievement(achievementID);
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Marks the achievement without a popup or Steam call; returns early if either the bare-ID key
	/// or the "_hasgained" key already exists.
	/// </summary>
	public void gainAchievementSilently(string achievementID){
		string resultKey = achievementID + "_HASGAINED";
		if(allItemsCollected.ContainsKey(achievementID.ToLower())){ // legacy for testing in app completed achievement behavour
			return;
		}
		
		if(allItemsCollected.ContainsKey(resultKey.ToLower())){
			return;
		}
		incrementItem(resultKey.ToLower(), 1); // mark it down in memory
		incrementItem(achievementID, 1);
		
		
	}
	
	/// <summary>
	/// Writes the bare lowercased ID, which didGainAchievement and hasGainAchievementID accept as
	/// earned.
	/// </summary>
	public void gainAchievement(string achievementID){
		if(allItemsCollected.ContainsKey(achievementID.ToLower())){ // legacy for testing in app completed achievement behavour
			return;
		}
		
		incrementItem(achievementID.ToLower(), 1);
	
	}
	
	/// <summary>
	/// True when either the bare ID or the "_hasgained" marker is present, whatever its count.
	/// </summary>
	public bool hasGainAchievementID(string achieveID){
		if(allItemsCollected.ContainsKey(achieveID.ToLower()) || allItemsCollected.ContainsKey(achieveID.ToLower() + "_hasgained")){ // legacy for testing in app completed achievement behavour
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A bare-ID entry counts as earned straight away. Otherwise a record without an "expression"
	/// is never earned. Each token in the expression is replaced by the player's count of that
	/// item, with 0 when the item is missing, and any nonzero result means earned. For example, if
	/// "gem" has count 3, the token gem supplies 3.
	/// </summary>
	public bool didGainAchievement(BBHashTable achievementRecord){
		
		string achievementID = achievementRecord["gameID"] as string;
		
		if(allItemsCollected.ContainsKey(achievementID.ToLower())){ // legacy for testing in app completed achievement behavour
			return true;
		}
	
		if(achievementRecord.ContainsKey("expression") == false){
			return false;
		}
		
		string cond = achievementRecord["expression"] as string;
		
		if(evaluator == null){
			evaluator = new BBLogicEvaluator();
		}
		
		//evaluate
		int result = evaluator.evaluateString(cond, (string theToken) => { // this callback function returns a value not a pass/fail condition
			if(!allItemsCollected.ContainsKey(theToken.ToLower())) return 0; // if we don't have it, it's a zero
			return (int)allItemsCollected[theToken.ToLower()]; // return the number of times we have this item
		});
		
		if(result == 0){
			return false;
		}
		
		return true;
		
	}
	
	/// <summary>
	/// Overwrites the count instead of adding to it, and flags the table for saving.
	/// </summary>
	public void setItemQuantity(string gameID, int qty){
		allItemsCollected[gameID.ToLower()] = qty;
		needsSave = true;
	}
	
	public int itemQuantity(string gameID){
		if(allItemsCollected.ContainsKey(gameID.ToLower())){
			return BBSystemHelper.intFromHashObject(allItemsCollected[gameID.ToLower()]);
		}
		return 0;
	}
	
	/// <summary>
	/// A first pickup stores the quantity and returns at once; later ones add to it. Example:
	/// increment "Gem" by 2 stores gem=2; then by 3 gives 5, sets needsSave and reports the stat to
	/// Steam.
	/// </summary>
	public void incrementItem(string gameID, int quantity){
		if(allItemsCollected.ContainsKey(gameID.ToLower()) == false){
			allItemsCollected[gameID.ToLower()] = quantity;
			return;
		}
		
		int oldQty = (int)allItemsCollected[gameID.ToLower()];
		oldQty += quantity;
		allItemsCollected[gameID.ToLower()] = oldQty;
		needsSave = true;
		BBSteamController.instance.statDidIncrement(gameID);
	}
	
	bool needsSave;
	
	
	/// <summary>
	/// Only queues the write. The table is encoded when the idle queue runs the action, so counts
	/// changed before then are also saved.
	/// </summary>
	public void saveItems(){
		needsSave = false;
			Action saveProc = () => {
				Debug.Log("achievements save items");
				BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(allItemsCollected), filepath());
			};
			
			IdleWorkQueue.addAction(saveProc);
	}
	
	/// <summary>
	/// The ID list is built from the book before the file is read, so it exists even when no save
	/// file is found.
	/// </summary>
	public void loadItems(){
		if(didLoadItems) return;
		didLoadItems = true;
		
		if(listOfAchievements == null){
			//cache the achievements for evaluation
			listOfAchievements = BBBookController.instance.book.gameObjectsOfType("achievement");
		}
		
		for(int i=0;i< listOfAchievements.Count; i++){
			BBHashTable achievementRecord = listOfAchievements[i] as BBHashTable;
			
			string achievementID = achievementRecord["gameID"] as string;
		
			allAchievementIDs.Add(achievementID);
		}
		allAchievementIDs.Sort();
		
			
			
		
		string savedItems = BBSystemHelper.stringWithContentsOfFile(filepath());
		if(savedItems == null){
			Debug.Log("NO ITEMS!");
			return;
		}
		BBHashTable decodedItems = (BBHashTable)BBJSONParser.JsonDecode(savedItems);
		
		if(decodedItems == null){
			return;
		}
		
		foreach(string theKey in decodedItems.Keys){
			// Each stored value passes through intFromHashObject, so the table holds ints whatever
			// numeric type the JSON decoder produced.
			allItemsCollected[theKey] = BBSystemHelper.intFromHashObject(decodedItems[theKey]);
		}
	}
	
	/// <summary>
	/// Returns the book objects of that type whose lowercased gameID has any entry in the table,
	/// even a count of 0.
	/// </summary>
	public BBArrayList collectedItemsOfType(string typeID){
		BBArrayList returnAry = new BBArrayList();
		BBArrayList allItems = BBBookController.instance.book.gameObjectsOfType(typeID);
		
		for(int i=0; i < allItems.Count; i++){
			if(allItemsCollected.ContainsKey((allItems[i] as BBHashTable)["gameID"].ToString().ToLower())){
				returnAry.Add(allItems[i]);
			}
		}
		
		return returnAry;
	}
	
	public string filepath(){
		string filename = "ga.achievementAllItems";
		
		string wpath = BBSystemHelper.documentsDirectory();
		return wpath + "/" + filename;	
	}

	/// <summary>
	/// The record's "name" has the form "Title: description"; this returns the text before the
	/// first colon. An unknown ID yields a fixed error string.
	/// </summary>
	public string titleForID(string gameID){
		BBHashTable achievementRecord = BBBookController.instance.book.gameObjectWithID(gameID.ToLower());
		if(achievementRecord == null){
			return "blerg: there has been an error.";
		}
		string fullstr = achievementRecord["name"] as string;
		string[] parts = fullstr.Split(":"[0]);
		
		return parts[0];
	}
	
	/// <summary>
	/// Returns the trimmed text after the first colon, or the whole name when it has none. "Miner:
	/// Dig ten holes" gives "Dig ten holes".
	/// </summary>
	public string descriptionForID(string gameID){
		BBHashTable achievementRecord = BBBookController.instance.book.gameObjectWithID(gameID.ToLower());
		if(achievementRecord == null){
			return "blerg: there has been an error.";
		}
		string fullstr = achievementRecord["name"] as string;
		string[] parts = fullstr.Split(":"[0]);
		if(parts.Length < 2){
			return fullstr;
		}
		return parts[1].Trim();
	}
	
	public string spriteNameForID(string gameID){
		
		// The IDs "test" and "test2" map to fixed sprites before any book lookup.
		if(gameID == "test"){
			return "burn";
		}
		
		if(gameID == "test2"){
			return "circular-saw";
		}
		
		BBHashTable achievementRecord = BBBookController.instance.book.gameObjectWithID(gameID.ToLower());
		if(achievementRecord == null){
			return "blerg: there has been an error.";
		}
		return achievementRecord["thumbnail"] as string;
		
	}
	
	
	/// <summary>
	/// The card number is the ID's position in the sorted list plus one, so the first ID shows 1
	/// and an ID not in the list shows 0.
	/// </summary>
	public GameObject spawnCard(string achievementID, GameObject parent, float cardScale){
        GameObject achieveCard = NGUITools.AddChild(parent, achieveCardPrefab);
        achieveCard.SetActive(true);
        
        achieveCard.gameObject.transform.localScale = Vector3.one * cardScale;
        
        BBAchievementCard cardCon = achieveCard.GetComponent<BBAchievementCard>();
		
		cardCon.setAchievementID(achievementID, 
											allAchievementIDs.IndexOf(achievementID) + 1, 
											hasGainAchievementID(achievementID));
		return achieveCard;	
	}
	
	public GameObject spawnGalleryCard(string altID, GameObject parent, float cardScale, GameObject gallPrefab){
        GameObject galleryCard = NGUITools.AddChild(parent, gallPrefab);
        galleryCard.SetActive(true);
        
        galleryCard.gameObject.transform.localScale = Vector3.one * cardScale;
        
        BBGalleryCard cardCon = galleryCard.GetComponent<BBGalleryCard>();
		
		cardCon.setGalleryID(altID, hasGainAchievementID(altID));
		return galleryCard;	
	}
}
