/*
 * Builds one space-separated string from tagged chunks. handleTag picks a handler by action name.
 * Plain text goes through handleText. Inserts (conditional text, item, card and achievement
 * counts, config strings, player names) append values read from the game controllers and set
 * lastStringWasAnInsert. If the action is unknown, a value.link entry is used instead, and false
 * is returned when that is missing too. reset empties the buffer and clears the insert flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;


public class BBTextBuilder {
	private StringBuilder content = new StringBuilder();
	/// <summary>
	/// Set after an insert so the next plain text can attach leading punctuation without a space.
	/// </summary>
	private bool lastStringWasAnInsert;
	// *******************************************************************
	// *******************************************************************
	// *******************************************************************
	private bool wordsReported;
	
	// *******************************************************************
	// *******************************************************************
	// *******************************************************************

	public string stringValue() {
		return content.ToString();
	}
	
	public void recordWordCount() {
		// This latches on the first call and reset never clears it, so the body runs at most once
		// per builder.
		if (wordsReported == true) return;

		wordsReported = true;
		
		string[] words = content.ToString().Split(new char[]{' '});
	}
	
	public void reset() {
		content.Remove(0, content.Length );
		lastStringWasAnInsert = false;
	}
	
	
	public bool handleTag(string action, BBHashTable chunk) {
		if(action == "text" || action == "t") {
			handleText(chunk["value"] as string);
			return true;
		}
		
		if(action == "conditionalText") {
			handleConditionalText(chunk);
			lastStringWasAnInsert = true;
			return true;
		}
		
		if(action == "itemQuantity") {
			handleItemQuantity(chunk);
			lastStringWasAnInsert = true;
			return true;
		}
		
		if(action == "cardCount") {
			handleCardQuantity(chunk);
			lastStringWasAnInsert = true;
			return true;
		}

		
		if(action == "achievementCount") {
			handleAchievementQuantity(chunk);
			lastStringWasAnInsert = true;
			return true;
		}
		
		if(action == "showConfig") {
			string configContent = BBConfigManager.instance.stringForKey(chunk["value"] as string);
			handleText(configContent);
			// handleText has just cleared the flag, so it is set again here and the config string
			// counts as an insert.
			lastStringWasAnInsert = true;
			return true;
		}
		
		if(action == "playerName") {
			handlePlayerName(chunk);
			lastStringWasAnInsert = true;
			return true;
		}
		
		if(action == "playerFullName") {
			handlePlayerFullName(chunk);
			lastStringWasAnInsert = true;
			return true;
		}

		
		// This is the fallback for any other action. A link is appended after a space and leaves
		// the insert flag as it was.
		string linkValue = chunk.valueForKeyPath("value.link") as string;
		
		if(linkValue != null) {
			if(content.Length > 0) {
				content.Append(" ");
			}
			
			content.Append(linkValue);
			return true;
		}
		
		return false;
	}
	
	public void handleText(string text) {
		if(lastStringWasAnInsert == true) {
			// After an insert, text that begins with one of these characters is joined directly.
			// For example, "3" then "!" gives "3!", not "3 !". Empty or null text gets no space.
			string endpunc = ".,()!?\"'";
			if(!string.IsNullOrEmpty(text) && endpunc.Contains(text[0].ToString()) == false) {
				content.Append(" ");
			}
		}
		else {
			// Otherwise a space separates this text from any earlier content.
			if(content.Length > 0) {
				content.Append(" ");
			}
		}
		
		content.Append(text);
		lastStringWasAnInsert = false;
	}
	public void handleConditionalText(BBHashTable chunk) {
		string value = chunk["value"] as string;
		string itemIDs = chunk["gameID"] as string;

		if(value == null || itemIDs == null) return;
		
		// IDs and options are slash-separated and matched by position. The last ID the player
		// holds wins, and the final option is the default. For example, gameID "a/b" with value
		// "x/y/z" gives "y" when only b is held and "z" when neither is held. Extra IDs fall back
		// to the last option.
		string[] gameIDs = itemIDs.Split(new char[]{'/'});
		string[] possibilities = value.Split(new char[]{'/'});
		
		string defaultString = possibilities[possibilities.Length - 1];
		
		for(int i=0; i<gameIDs.Length;i++) {
			int thisQty = BBGameController.instance.character.inventoryItemQuantity(gameIDs[i]);
			if(thisQty > 0) {
				if(i<possibilities.Length) {
					defaultString = possibilities[i];
				}
				else {
					defaultString = possibilities[possibilities.Length - 1];
				}
			}
		}


		
		if(content.Length > 0) {
			content.Append(" ");
		}
		
		content.Append(defaultString);
	}
	
	public void handleCardQuantity(BBHashTable chunk) {
		string cardValue = chunk["value"] as string;
		int quantity = BBTradingCardController.instance.quantityOfCard(cardValue);
		string quantityValue = quantity.ToString();
		
		if(content.Length > 0) {
			content.Append(" ");
		}
		
		content.Append(quantityValue);
	}

	public void handleAchievementQuantity(BBHashTable chunk) {
		string gameID = chunk["value"] as string;
		int quantity = BBAchievementController.instance.itemQuantity(gameID);
		string quantityValue = quantity.ToString();
		
		if(content.Length > 0) {
			content.Append(" ");
		}
		
		content.Append(quantityValue);
	}
	
	public void handleItemQuantity(BBHashTable chunk) {
		string itemValue = chunk["value"] as string;
		int quantity = BBGameController.instance.character.inventoryItemQuantity(itemValue);
		string quantityValue = quantity.ToString();
		
		if(content.Length > 0) {
			content.Append(" ");
		}
		
		content.Append(quantityValue);
	}
	
	public void handlePlayerName(BBHashTable chunk) {
		string playerName = BBGameController.instance.character.trimmedName();
		
		if(content.Length > 0) {
			content.Append(" ");
		}
		
		content.Append(playerName);
	}
	
	public void handlePlayerFullName(BBHashTable chunk) {
		string playerName = BBGameController.instance.character.playerName;
		
		if(content.Length > 0) {
			content.Append(" ");
		}
		
		content.Append(playerName);
	}
}
