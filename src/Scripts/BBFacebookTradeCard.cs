/*
 * Completes a card gift to another player. It shows a loading panel, builds a trade record from
 * config values plus the FacebookLogin's own id and name, JSON-encodes it and uploads it with
 * CloudServices.putJSON under "facebook_card_trades". When the callback arrives, the panel is
 * hidden and either a success or a failure section loads. insertTurnto and insertOptionBlock queue
 * injection tags on the master layout, and option presses lead to a confirmation checkpoint.
 */
using UnityEngine;
using AssemblyCSharp;

public class BBFacebookTradeCard : BBBelreLinPrefab {
	public override void prefabShouldStart(BBHashTable linkRecord) {
		GameObject thePanel = GameObject.Find("FacebookLoadingPanel");
		// Without the panel the method returns before subscribing or uploading anything.
		if(thePanel == null) { return; }
		thePanel.SendMessage("movePanelIn");
		
		BBNotificationServer.instance.postNotification("ChangeFacebookLoadingText", BBConfigManager.instance.stringForKey("please wait facebook gift card"));
		
		
		// Subscribes this object so that option presses reach BBOptionBlockDidPress.
		BBNotificationServer.instance.addObserver(this.gameObject, "BBOptionBlockDidPress");
		
		FacebookLogin theLogin = GameObject.FindObjectOfType(typeof(FacebookLogin)) as FacebookLogin;
		string cardID = BBConfigManager.instance.stringForKey("card to trade");
		this.injectText("Card to trade:" + cardID);
		string cardPerson = BBConfigManager.instance.stringForKey("card person to trade");
		this.injectText("Card person:" + cardPerson);
		string facebookID = BBConfigManager.instance.stringForKey("card fb id to trade");
		this.injectText("Card fbID:" + facebookID);

		// Every field is a string: qty is "1" and action is "gain", alongside the card id and the
		// receiving and sending ids.
		BBHashTable recordToSave = new BBHashTable();
		recordToSave["facebookID"] = facebookID;
		recordToSave["action"] = "gain";
		recordToSave["qty"] = "1";
		recordToSave["giftID"] = cardID;
		recordToSave["fromID"] = theLogin.myID;
		recordToSave["fromName"] = theLogin.myName;

		string theRecord = BBJSONParser.JsonEncode(recordToSave);

		CloudServices.putJSON(theRecord,  "facebook_card_trades", delegate(CloudCallback callback) {
			thePanel.SendMessage("movePanelOut");
			// A null responseObject counts as failure and loads the "tradecardfail" section.
			if(callback.responseObject == null) {
				UnityEngine.Debug.Log("badness!");
				BBMasterLayout.instance.loadSectionWithName("tradecardfail");
			} else {
				UnityEngine.Debug.Log("successfully stored");
				// The card is removed from the local deck, and the deck saved, only after the
				// upload succeeds.
				BBTradingCardController.instance.removeCardFromDeck(cardID);
				BBTradingCardController.instance.saveDeck();


				BBMasterLayout.instance.loadSectionWithName("tradecardsucess");

			}
		});
	
		
		
	}
	
	
	public void insertTurnto(string content, int sectionID) {
		BBHashTable subblock = new BBHashTable();
		subblock["link"] = content;
		subblock["sectionID"] = sectionID.ToString();
		
		
		BBHashTable injectBlock = new BBHashTable();
		injectBlock["value"] = subblock;
		injectBlock["type"] = "turnto";
		
		BBMasterLayout.instance.addInjectionTag(injectBlock);
	}
	
	/// <summary>
	/// Registers this object under the same notification name that the injected option carries.
	/// </summary>
	public void insertOptionBlock(string content, string notification) {
		BBHashTable injectBlock = new BBHashTable();
		injectBlock["value"] = content;
		injectBlock["type"] = "dynamicOption";
		injectBlock["dynamicNotification"] = notification;
		
		BBMasterLayout.instance.addInjectionTag(injectBlock);
		
		BBNotificationServer.instance.addObserver(this.gameObject, notification);
	}
	
	/// <summary>
	/// Passes the pressed option's notificationMessage to the are-you-sure checkpoint.
	/// </summary>
	public void BBOptionBlockDidPress(GameObject notificationObject) {
		BBOptionBlock theOptionBlock = notificationObject.GetComponent<BBOptionBlock>();
		BBMasterLayout.instance.goToCheckpointAreYouSure(theOptionBlock.notificationMessage);
	}
}
