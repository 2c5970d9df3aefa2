/*
 * Added beside a BBOptionBlock, it receives optionBlockDidPress from the block's click and makes
 * sure a Facebook login and friends list exist before loading sectionName. When logged out, it
 * shows FacebookLoadingPanel, posts TryFacebookLogin and waits for FacebookDidLogin or
 * FacebookLoginDidFail. A successful login re-runs the press handler, which fetches friends if the
 * list is empty and waits for FacebookDidGetFriends. Each handler removes its own observers, so a
 * later broadcast does not fire again.
 */
using UnityEngine;

public class BBOptionJumpToFacebookTrade : MonoBehaviour {
	public string sectionName;
	

	private void optionBlockDidPress() {
		if (CloudFacebookService.instance.facebookIsLoggedIn()) {
			FacebookLogin loginObject = FindObjectOfType(typeof(FacebookLogin)) as FacebookLogin;
			if (loginObject.friendsList.Count == 0) {
				GameObject panel = GameObject.Find("FacebookLoadingPanel");
				// Without the loading panel the whole flow stops here with no jump.
				if (panel == null) {
					return;
				}
				panel.SendMessage("movePanelIn");
				
				BBNotificationServer.instance.addObserver(gameObject, "FacebookDidGetFriends");
				loginObject.SendMessage("tryToGetFriends", SendMessageOptions.DontRequireReceiver);
			
			} else {
				doJump();
			}
			
		} else {
			GameObject panel = GameObject.Find("FacebookLoadingPanel");
			if (panel == null) {
				return;
			}
			panel.SendMessage("movePanelIn");
			
			BBNotificationServer.instance.postNotification("ChangeFacebookLoadingText", BBConfigManager.instance.stringForKey("please wait facebook"));	
			
			BBNotificationServer.instance.addObserver(gameObject, "FacebookDidLogin");
			BBNotificationServer.instance.addObserver(gameObject, "FacebookLoginDidFail");
			BBNotificationServer.instance.postNotification("TryFacebookLogin");
		}
		
	}
		
	public void FacebookDidGetFriends() {
		BBNotificationServer.instance.removeObserver(gameObject, "FacebookDidGetFriends");
		finish();
		doJump();
	}
		
	
	public void doJump() {
		
		BBOptionBlock optionBlock = GetComponent<BBOptionBlock>();
		if (optionBlock == null) {
			return;
		}
		// A cardID in the block's link record is saved as the config values "card to trade" and
		// "card name to trade" before the section loads.
		if (optionBlock.linkRecord.ContainsKey("cardID")) {
			string cardID = optionBlock.linkRecord["cardID"] as string;
			BBHashTable cardRecord = new BBHashTable();
			cardRecord["configKey"] = "card to trade";
			cardRecord["configValue"] = cardID;
			cardRecord["type"] = "pickupConfig";
			
			BBGameController.instance.character.applyTag(cardRecord);
			
			BBHashTable cardNameRecord = new BBHashTable();
			cardNameRecord["configKey"] = "card name to trade";
			cardNameRecord["configValue"] = BBConfigManager.instance.stringForKey("trading card title "+cardID);
			cardNameRecord["type"] = "pickupConfig";
			
			BBGameController.instance.character.applyTag(cardNameRecord);
			
		}
		
		BBMasterLayout.instance.loadSectionWithName(sectionName);
	}
	
	public void FacebookDidLogin() {
		BBNotificationServer.instance.removeObserver(gameObject, "FacebookDidLogin");
		BBNotificationServer.instance.removeObserver(gameObject, "FacebookLoginDidFail");
		// Sends every option block out once login succeeds.
		BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
		
		
		finish();
		// Runs again now logged in, so it takes the friends-list branch.
		optionBlockDidPress();
	}

	public void FacebookLoginDidFail() {
		BBNotificationServer.instance.removeObserver(gameObject, "FacebookDidLogin");
		BBNotificationServer.instance.removeObserver(gameObject, "FacebookLoginDidFail");
			
		finish();
		
		
	}
	
	/// <summary>
	/// Hides the loading panel if it is present.
	/// </summary>
	public void finish() {
		GameObject panel = GameObject.Find("FacebookLoadingPanel");
		if (panel == null) {
			return;
		}
		panel.SendMessage("movePanelOut");
	}
} 
