/*
 * Offers four generated names as option blocks, plus a "None of these!" option. It reads a CSV
 * whose four columns are pools of templates, verber words, ranks and descriptors. Each name fills
 * a random template by drawing words from the pools and then title-casing the result. Each option
 * is tied to its own notification, whose handler applies the name to the character. The "none"
 * handler queues another autoname tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class BBAutoNamer : BBBelreLinPrefab {

	public TextAsset rawNamesCSV;

	protected BBTextBuilder rawContent = new BBTextBuilder();
	List<string> names = new List<string>();
	List<string> templates = new List<string>();
	List<string> verber = new List<string>();
	List<string> rank = new List<string>();
	List<string> descriptors = new List<string>();
	
	public override void prefabShouldStart(BBHashTable linkRecord) {
		// The injection list is opened, filled with breaks, options and a waitForAction tag, then
		// injected as a whole.
		BBMasterLayout.instance.startInjectionList();
		injectBreak();
		// Names have to be generated before names[0]..names[3] are read below.
		loadNames();
		insertOptionBlock(names[0], "BBChooseOption1");
		injectBreak();
		insertOptionBlock(names[1], "BBChooseOption2");
		injectBreak();
		insertOptionBlock(names[2], "BBChooseOption3");
		injectBreak();
		insertOptionBlock(names[3], "BBChooseOption4");
		injectBreak();
		insertOptionBlock("None of these!", "BBChooseNone");
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("waitForAction", string.Empty);
		injectBreak();
		BBMasterLayout.instance.injectTags();
	}
		
	public void loadNames() {
		// Skips the header row at index 0. Rows with fewer than four columns are ignored, and
		// empty cells add nothing to their pool.
		string[] lines = rawNamesCSV.text.Split("\n"[0]);
		for (int i = 1; i < lines.Length; i++) {
			string[] columns = lines[i].Split(","[0]);
			if (columns.Length < 4) continue;
			if (columns[0] != string.Empty) {
				templates.Add(columns[0]);
			}
			if (columns[1] != string.Empty) {
				verber.Add(columns[1]);
			}
			if (columns[2] != string.Empty) {
				rank.Add(columns[2]);
			}
			if (columns[3] != string.Empty) {
				descriptors.Add(columns[3]);
			}
		}
		
		// Calling this again appends more words and names, so the option handlers keep using the
		// first four names.
		names.Add(randomName());
		names.Add(randomName());
		names.Add(randomName());
		names.Add(randomName());
	}
	
	public string randomName() {
		// Templates are reused, but each randomFromList call removes its word. Every call draws
		// one rank, one descriptor and one verber, even if the template lacks that placeholder.
		// Four names therefore need at least four entries in each pool, because an empty pool
		// makes the index lookup throw.
		string rawName = templates[Random.Range(0, templates.Count)];
		// Replace fills every occurrence of a placeholder with the same word.
		rawName = rawName.Replace("<rank>", randomFromList(rank));
		rawName = rawName.Replace("<descriptor>", randomFromList(descriptors));
		rawName = rawName.Replace("<verber>", randomFromList(verber));
		return titleCase(rawName.ToUpperInvariant());
	}

	public string randomFromList(List<string> theList) {
		int index = Random.Range(0, theList.Count);
		string found = theList[index];
		theList.RemoveAt(index);
		return found;
	}
	
	public string titleCase(string theString) {
		string newString = string.Empty;
		// Splits on single spaces only; an empty word from doubled spaces makes Substring(0,1)
		// throw.
		string[] words = theString.Split(" "[0]);
		for (int i=0; i< words.Length; i++) {
			string aWord = words[i]; //all caps from earlier
			// For example, "BIG RED" becomes "Big Red".
			aWord = aWord.Substring(0,1).ToUpper() + aWord.Substring(1).ToLower();
			if (i == 0) {
				newString = aWord;
			} else {
				newString = newString + " " + aWord;
			}
		}
		return newString;
	}

	public void insertOptionBlock(string content, string notification ) {
		BBHashTable tag = new BBHashTable();
		tag["value"] = content;
		tag["type"] = "dynamicOption";
		tag["dynamicNotification"] = notification;
		BBMasterLayout.instance.addInjectionTag(tag);
		// Subscribes to the option's notification, which has a matching handler method below.
		BBNotificationServer.instance.addObserver(gameObject, notification);
	}

	public BBHashTable nameTable(string theName) {
		BBHashTable nameTag = new BBHashTable();
		nameTag["type"] = "name";
		nameTag["value"] = theName;
		return nameTag;
	}

	public void BBChooseOption1() {
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
		// Applies the chosen name to the character as a "name" tag.
		BBGameController.instance.character.applyTag(nameTable(names[0]));
		BBMasterLayout.instance.blockLayout.moveBlockOut(parentContentArea());
	}
	
	public void BBChooseOption2() {
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
		BBGameController.instance.character.applyTag(nameTable(names[1]));
		BBMasterLayout.instance.blockLayout.moveBlockOut(parentContentArea());
	}
	
	public void BBChooseOption3() {
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
		BBGameController.instance.character.applyTag(nameTable(names[2]));
		BBMasterLayout.instance.blockLayout.moveBlockOut(parentContentArea());
	}
	
	public void BBChooseOption4() {
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
		BBGameController.instance.character.applyTag(nameTable(names[3]));
		BBMasterLayout.instance.blockLayout.moveBlockOut(parentContentArea());
	}

	public void BBChooseNone() {
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
		BBMasterLayout.instance.blockLayout.moveBlockOut(parentContentArea());
		// Lays out another autoname tag after a break, once this block has moved out.
		BBMasterLayout.instance.startInjectionList();
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("autoname", string.Empty);
		injectBreak();
		BBMasterLayout.instance.injectTags();
	}

}
