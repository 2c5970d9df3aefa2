/*
 * Keeps the current book and section for the game, reached through a scene singleton. Books are
 * cached by name, and the player's language from PlayerPrefs adds a prefix to the name: "mainBook"
 * becomes "fr_mainBook" for French. Each lookup also updates the controller's bookName and
 * language. Changing section saves it to PlayerPrefs and sends notifications just before and just
 * after the switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBBookController : MonoBehaviour {
	
	public string bookName;
	public bool nonGameBook;
	/// <summary>
	/// Cache keyed by the language-prefixed name; clearCache empties it, so the next lookup
	/// reparses from disk.
	/// </summary>
	public Dictionary<string,BBBook> books = new Dictionary<string, BBBook>();
	
	//game play
	public BBBook book;
	
	public int currentSectionID;
	public BBSection currentSection; // cache to avoid having to keep looking it up
	
	
	public BBCloudDownload cloudDownloader;
	
	public string language = "en";
	
	// SINGLETON -----------------------
	private static BBBookController sharedInstance = null;
	public static BBBookController instance{
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(BBBookController)) as BBBookController;
				if (sharedInstance == null){
					Debug.Log("Could not locate a BBBookController object. You have to have exactly one BBBookController in the scene.");
				}
				
			}
			return sharedInstance;
		}
	}
	// END SINGLETON -------------------
	
	
	
	public void bootstrap(){
		//put stuff here you want to happen on game launch
		loadMainBook();
	}
	
	
	public static void clearCache(){
		BBBookController controller = BBBookController.instance;
		
		controller.books.Clear();
	}
	
	public static string mainBookName(){
		BBBookController controller = BBBookController.instance;
	
		return controller.bookName;
	}
	
	/// <summary>
	/// Parses the main book again and replaces its cache entry, but leaves the book field pointing
	/// at the previous instance.
	/// </summary>
	public static void reloadMainBook(){
		Debug.Log("RELOAD MAIN BOOK");
		BBBookController controller = BBBookController.instance;
		
		
		string lang = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(lang != "en") {
			controller.bookName = lang + "_mainBook";
		} else {
				controller.bookName = "mainBook";
		}
		controller.language = lang;
		
		BBBook theBook = new BBBook(controller.bookName);
		controller.books[controller.bookName] = theBook;
		
	}
	
	
	
	/// <summary>
	/// Side effect: bookName and language are set to the prefixed request, and changeSection's
	/// PlayerPrefs key uses both.
	/// </summary>
	public static BBBook bookWithName(string bookName){
		
		BBBookController controller = instance;
		
		string lang = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(lang != "en") {
				controller.bookName = lang + "_" + bookName;
		} else {
				controller.bookName = bookName;
		}
		controller.language = lang;
		
		if(!controller.books.ContainsKey(controller.bookName)){
			Debug.Log("Cannot find book in cache. Loading new book from disk:" + controller.bookName);
			BBBook theBook = new BBBook(controller.bookName);
			Debug.Log("cacheing book as " + controller.bookName);
			controller.books[controller.bookName] = theBook;
			
		}
		else{
			Debug.Log("Book is cached. Returning cached book: " + controller.bookName);
		}
		
		return controller.books[controller.bookName];
		
	}
	
	
	public static void loadMainBook(){
		
		// The main book's name comes from the cloud downloader, so the downloader must already be
		// assigned.
		string mainMMID = instance.cloudDownloader.mainBookMMID();
		instance.book = bookWithName(mainMMID);
		instance.nonGameBook = false;
		
	}


public void changeSection(int sectionID){
	BBNotificationServer.instance.postNotification("BBCurrentSectionWillChangeInBook");
	// The key combines book name and language, so each book and language keeps its own saved
	// section.
	PlayerPrefs.SetInt(bookName + "_" + language + "_currentSection", sectionID); // store book context just in case this user has multiple books
		currentSectionID = sectionID;
		currentSection = book.sectionWithID(sectionID);
	BBNotificationServer.instance.postNotification("BBCurrentSectionDidChangeInBook");
	
}

public void bookDidChange(string changedBookName){
	if(changedBookName != bookName){
		return;
	}
	if(language != "en"){
		changedBookName = changedBookName.Substring(language.Length + 1); // bookName carries the language prefix that bookWithName adds
	}

		// With "fr_mainBook" and language "fr", Substring(3) gives "mainBook", and bookWithName
		// adds the prefix again. If that name is still cached, the cached copy is returned.
		instance.book = bookWithName(changedBookName);
	
}

public void resetToSection1(){
	changeSection(1);
}
}
