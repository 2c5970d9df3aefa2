/*
 * Collects card gifts sent to the player. It looks up cloud documents in "facebook_card_trades"
 * whose facebookID matches the stored id, while a loading panel is shown if the reply takes over
 * 0.65 s. With no result it loads the "nogifts" section. Otherwise, for each gift it injects
 * config entries and a "singlegift" section, marks the trade completed, and finally injects
 * "giftsfinished". In both cases the uncollected-gifts flag is cleared and the deck is saved.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class BBCollectGifts : BBBelreLinPrefab
{
	
	public override void prefabShouldStart(BBHashTable linkRecord) {
		// If the reply arrives within 0.65 s, closePanel cancels this pending Invoke and the panel
		// never appears.
		Invoke("openPanel", 0.65f);
		
		string type = "facebookID";
		string searchKey = PlayerPrefs.GetString("FEARfbid");
		
		CloudServices.getJSON(type, searchKey, "facebook_card_trades", delegate(CloudCallback callback) {
			closePanel();
			if(callback.responseObject == null) {
				BBMasterLayout.instance.loadSectionWithName("nogifts");
			} else {
				BBMasterLayout.instance.startInjectionList();
				injectBreak();
				Debug.Log ("Found a gift! " + callback.responseObject.GetType());
				Storage store = (Storage)callback.responseObject;
				IList<Storage.JSONDocument> jsonDocList = store.GetJsonDocList();
				// Each gift's card id, name and sender are injected just before its own
				// "singlegift" section, with breaks between entries.
				for(int i = 0; i < jsonDocList.Count; i++) {
					injectBreak();
					BBHashTable chunk = BBJSONParser.JsonDecode(jsonDocList[i].GetJsonDoc()) as BBHashTable;
					string cardid = chunk["giftID"] as string;
					Debug.Log ("card " + cardid);
					Debug.Log ("from " + chunk["fromName"]);
					injectConfig("gift cardid", cardid);
					injectBreak();
					injectConfig("gift name", BBTradingCardController.instance.cardName(cardid));
					injectBreak();
					injectConfig("gift sender", chunk["fromName"] as string);
					injectBreak();
					injectNamedSection("singlegift");
					injectBreak();
					completeTrade(chunk, jsonDocList[i].GetDocId());
				}
				injectNamedSection("giftsfinished");
				BBMasterLayout.instance.injectTags();
			}
			BBHashTable entries = new BBHashTable();
			entries["hasuncollectedgifts"] = "0";
			BBConfigManager.instance.addGameConfigEntries(entries);
			BBTradingCardController.instance.saveDeck();
		});
	}
	
	public void completeTrade(BBHashTable record, string docID) {
		// The "_completed" suffix makes the document stop matching a lookup by the plain id; the
		// card is added to the deck only if the update returns a response.
		record["facebookID"] = record["facebookID"] + "_completed";
		string cardID = record["giftID"] as string;
		CloudServices.updateJSON(docID, "facebook_card_trades", BBJSONParser.JsonEncode(record), delegate(CloudCallback callback) {
			if(callback.responseObject == null) {
				Debug.Log ("there was a problem completing the trade");
			} else {
				Debug.Log ("trade did complete: " + cardID);
				BBTradingCardController.instance.addCardToDeck(cardID);
			}
		});
	}
	
	public void openPanel() {
		GameObject panel = GameObject.Find("FacebookLoadingPanel");
		if(panel == null) {
			return;
		}
		panel.SendMessage("movePanelIn");
		BBNotificationServer.instance.postNotification("ChangeFacebookLoadingText", BBConfigManager.instance.stringForKey("please wait facebook"));
		
	}
	
	public void closePanel() {
		// Cancelling first covers the case where the reply beats the delayed openPanel.
		CancelInvoke("openPanel");
		GameObject panel = GameObject.Find("FacebookLoadingPanel");
		if(panel == null) {
			return;
		}
		panel.SendMessage("movePanelOut");
	}
}
