/*
 * Holds one book: a JSON document that describes game objects, numbered sections and engine
 * settings. Its constructor loads the text, preferring an edited copy in the documents directory
 * over the bundled resource, then indexes the "meta" entries by gameID and passes the engine
 * config to BBConfigManager. Queries on types and IDs are answered from that index. Sections are
 * built on demand and cached by number. Some keys depend on the "belrelin flat file format" config
 * flag.
 */
using UnityEngine;
using System.IO;
using System;

public class BBBook {
	
	public string 			bookName;
	public int 				version;
	public string 			lastEditor;
	
	public BBHashTable 		sectionMap;
	public BBHashTable		imageMeta;
	
	public BBHashTable 		masterTable;
	
	BBHashTable 			engineConfigTable;
	
	public BBArrayList	    allItems = new BBArrayList();
	BBHashTable				sectionCache = new BBHashTable();

   /// <summary>
   /// Each meta entry is stored under its gameID as written and again in lowercase, so one object
   /// can sit under two keys.
   /// </summary>
   BBHashTable				itemHash = new BBHashTable();
	
	/*
		 constructor
	*/
	public BBBook(string theBookName){
		
		bookName = theBookName;
		// parseMeta has to fill engineConfigTable before updateConfig can push it.
		parseMeta();
		
		updateConfig();
	}
	
	
	/// <summary>
	/// Adds the book's engine settings first and loads command-line configs after them; nothing
	/// happens when the book had no engineConfig.
	/// </summary>
	public void updateConfig(){
		if(engineConfigTable != null){
			BBConfigManager.instance.addGameConfigEntries(engineConfigTable);
			BBConfigManager.instance.loadCommandLineConfigs();
		}
	}
	
	public BBArrayList gameObjectsOfType(string type){
		BBArrayList matchingItems = new BBArrayList();
		
		BBHashTable mapOfKeys = new BBHashTable();
		
		string typeKey = "type";
		if(BBConfigManager.instance.boolForKey("belrelin flat file format")){
			typeKey = "t";
		}  
		
		// Items are gathered through a map keyed by lowercased gameID, which collapses the two
		// itemHash entries an item with uppercase letters has into one result.
		foreach(BBHashTable someItem in itemHash.Values){
			string thisType = someItem[typeKey] as string;
			if(thisType == type){
				string gID = someItem["gameID"] as string;
				mapOfKeys[gID.ToLower()] = someItem;
			}
		}
		
		matchingItems.AddRange(mapOfKeys.Values);
		
		return matchingItems;
	
	}


	public string itemDescription(string gameID){
		
		BBHashTable item = gameObjectWithID(gameID);
		if(item == null) return string.Empty;
		return item["name"] as string;
	
	}
	
	public BBArrayList allGameIDs(){
		
		BBArrayList gameIDs = new BBArrayList();
		
        foreach (BBHashTable someItem in itemHash.Values){
			// The Contains check has the same job: the duplicate keys in itemHash would otherwise
			// list an ID twice.
			if(!gameIDs.Contains(someItem["gameID"])) gameIDs.Add(someItem["gameID"]);
		
		}
		gameIDs.Sort();
		
		return gameIDs;
	}
	
	
//	# SECTIONS below
	
	public void preloadAllSections(){
		
		foreach(string sectionKey in sectionMap.Keys){
		 cacheSectionWithID(int.Parse(sectionKey));
		}
		
	}

	/// <summary>
	/// IDs starting "min_" or "max_" never count as temporary; any other ID is temporary only when
	/// no object has it.
	/// </summary>
	public bool isTemporaryID(string gameID){
		
		// min and max are allowed to be present
		if(gameID.StartsWith("min_")){
			return false;
		}
		if(gameID.StartsWith("max_")){
			return false;
		}
		
		BBHashTable record = gameObjectWithID(gameID);
		if(record != null){
			return false;
		}
		
		return true;
		
	}
	
	public void saveBookToPersistentStorage(){
		string wpath = BBSystemHelper.documentsDirectory();
		// Saving and loading use the same path, so a saved book overrides the bundled one on the
		// next load.
		string thepath = wpath + "/" + bookName +  BBConfigManager.instance.externalFileCode + "_external.txt";
		
		Debug.Log("saving book to persistent storage: " + thepath);
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(masterTable), thepath);
	}
	
	public string bookFileRawContents(){
		string wpath = BBSystemHelper.documentsDirectory();
		string thepath = wpath + "/" + bookName +  BBConfigManager.instance.externalFileCode + "_external.txt";
		if(File.Exists(thepath)){
			Debug.Log("loading book from: " + thepath);
			return BBSystemHelper.stringWithContentsOfFile(thepath);
		}
		
		
		Debug.Log("loading book from: GAML/" + bookName);
		// Note we assume its a text file. If it was another kind of Object like an AudioClip, then
		// calling static_object.text would return an exception or null.
		
		TextAsset bookAsset= (TextAsset) Resources.Load ("GAML/" + bookName);
		if(bookAsset == null){
			return null;
		}
		return bookAsset.text;
	}
		
	public void parseMeta(){
		string bookText = bookFileRawContents();
		if(bookText == null){
			Debug.Log("CANNOT FIND META BOOK FILE, (I have looked everywhere for it!)");
			return;
		}
		masterTable = (BBHashTable)BBJSONParser.JsonDecode(bookText);
		
		sectionMap = masterTable["map"] as BBHashTable;
		

		BBArrayList metaAry = masterTable["meta"] as BBArrayList;
		for(int i=0; i < metaAry.Count; i++){
			
            BBHashTable mEntry = metaAry[i] as BBHashTable;
			if(mEntry["gameID"] != null){
				
				string gID = mEntry["gameID"] as string;
				itemHash[gID] = mEntry;
				// The lowercase copy lets lowercased IDs from other code find the entry, because
				// gameObjectWithID does an exact-key lookup.
				itemHash[gID.ToLower()] = mEntry;
			}
			
		}
		
		engineConfigTable = masterTable["engineConfig"] as BBHashTable;
		
		BBHashTable editor = masterTable["editor"] as BBHashTable;
		version = BBSystemHelper.intFromHashObject(editor["version"]);
		// Publishes the editor's version number as the config value "belrelinbookversion".
		BBConfigManager.instance.addGameConfigEntryForKey(version.ToString(), "belrelinbookversion");
		lastEditor = editor["editedBy"] as string;
		
		
		// The image size table is read from the low-resolution folder. The bundled default folder
		// is used only when the config entry there is not a string.
		string filepathImgConfig = imagesDirectoryLowrez();
		if(filepathImgConfig == null){
			filepathImgConfig = "GAML/" + bookName + "Images/";
		}
		
		filepathImgConfig += "imageSizeConfig";
		
		TextAsset imageSizeAsset= (TextAsset) Resources.Load (filepathImgConfig);
		if(imageSizeAsset == null){
			return;
		}
		imageMeta = (BBHashTable)BBJSONParser.JsonDecode(imageSizeAsset.text);
	}
	
	/// <summary>
	/// Sizes come from the image config as strings; an image with no entry gets 768 by 1024.
	/// </summary>
	public Vector2 imageSizeForKey(string key){
		if(imageMeta != null && imageMeta.Contains(key)){
			string size = imageMeta[key] as string;
			return BBSystemHelper.vector2FromString(size);
		}
		return new Vector2(768, 1024);
	}
	
	
	public string imagesDirectoryHighrez(){
		if(engineConfigTable == null){
			return "GAML/" + bookName + "ImagesHIGH/";
		}
		if(engineConfigTable.ContainsKey("book images directory highrez")){
			return engineConfigTable["book images directory highrez"] as string;
		}
		return "GAML/" + bookName + "ImagesHIGH/";
	}
	
	
	public string imagesDirectory(){
		
		if(engineConfigTable == null){
			return "GAML/" + bookName + "Images/";
		}
		
		if(engineConfigTable.ContainsKey("book images directory")){
			return engineConfigTable["book images directory"] as string;
		}
		
		return "GAML/" + bookName + "Images/";
	}
	
	
	public string imagesDirectoryLowrez(){
		if(engineConfigTable == null){
			return "GAML/" + bookName + "ImagesLOW/";
		}
		if(engineConfigTable.ContainsKey("book images directory lowrez")){
			return engineConfigTable["book images directory lowrez"] as string;
		}
		return "GAML/" + bookName + "ImagesLOW/";
	}
	
	
	public string resourceDirectory(){
		
		return "GAML/" + bookName + "/";
	}
	
	
	public string typeForGameID (string gameID){
		BBHashTable item = gameObjectWithID(gameID);
		if(item == null) return "hidden";
		return item["type"] as string;
	}

    public string nameForGameID(string gameID){
		BBHashTable item = gameObjectWithID(gameID);
		if(item == null) return gameID;
		return item["name"] as string;
	}
	
    public BBHashTable gameObjectWithID (string theID){
		
		if(theID == null) return null;

        return itemHash[theID] as BBHashTable;
	}
	
	
	/*
		@brief get a section of data from the loaded module
		
		
		@param sectionID the index of the section to reterive - starting at 1
		 @return   the section with that ID
		 */
	public BBSection sectionWithID(int sectionID){
        
		// The cache key is "section" plus the number, which differs from the "section_" key used
		// inside the book JSON.
		BBSection cachedSection = sectionCache["section" + sectionID] as BBSection;
		if(cachedSection != null){
				return cachedSection;
			}
		
		cacheSectionWithID(sectionID);
		return sectionCache["section" + sectionID] as BBSection;	
	}
	
    void cacheSectionWithID(int sectionID){
		
		BBSection secContent = loadSectionWithID(sectionID);
		
		// With random display IDs on, the section map turns the section number into the number
		// shown to the player; the section's own number is kept.
		if(BBConfigManager.instance.boolForKey("use random display IDs") == true){
			string sids = "" + sectionID;
			string theRealDisplayID = sectionMap[sids] as string;
			if(theRealDisplayID != null) {
			secContent.displayID = int.Parse(theRealDisplayID);
			}
		}
		sectionCache["section" + sectionID] = secContent;
	}
	
	
	
	BBSection loadSectionWithID(int sectionID){
		
		// Section 5 is read from "section_5", or from "s_5" in the flat file format; a missing key
		// gives a section with null content.
		string sectionIDKey = "section_" + sectionID;
		if(BBConfigManager.instance.boolForKey("belrelin flat file format") == true){
			sectionIDKey = "s_" + sectionID;
		}
		
		BBArrayList sectionContent = masterTable[sectionIDKey] as BBArrayList;
		
		return new BBSection(sectionID, sectionContent);
	}
	

	/// <summary>
	/// Section map keys are numeric strings; the largest is returned, or 0 for an empty map.
	/// </summary>
	public int maxSectionID(){
	
		int maxID = 0;
		foreach(string theKey in sectionMap.Keys){
			int sID = int.Parse(theKey);
			if(sID > maxID){
			maxID = sID;
			}
		}
		return maxID;
	}
}
