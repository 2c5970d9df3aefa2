using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using com.shephertz.app42.paas.sdk.csharp;
using SimpleJSON;

using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.logger;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.customcode;

using com.shephertz.app42.paas.sdk.csharp.product.iap;

public class CloudController : MonoBehaviour {

	public	string			facebookAppID			= "YOUR_FACEBOOK_APP_ID";
	public	string			facebookAppSecret		= string.Empty;

	// These are used for the solvedex cloud serices
	public	string			apiKey			= string.Empty;
	public	string			secretKey		= string.Empty;	
	public	string			dbName			= "feardb";
	
	public	bool			storageService	= false;
	public	bool			userService		= false;
	public	bool			loggingService	= false;
	public	bool			socialService	= false;
	public	bool			uploadService	= false;
	public	bool			customCodeService	= false;
	public string			fakeUserID		= "10000000000000001";
	
	public bool				fakeNoInternet	= false;
	public bool				useFakeUserID	= false;
	
	public	BBHashTable		userRecord		= new BBHashTable();
	
	public	BBHashTable		cardDeck		= new BBHashTable();
	
	public List<BBHashTable>	giftsToCollect	= new List<BBHashTable>();
	
	public	bool			internetIsAvailable	= false;

	private static CloudController			sharedInstance			= null;
	public static CloudController			instance	{
		get {
			// The result is cached after the first successful scene search; null is returned while
			// no CloudController exists.
			if(sharedInstance == null) {
				sharedInstance = UnityEngine.Object.FindObjectOfType(typeof(CloudController)) as CloudController;
				if(sharedInstance == null) {
					Debug.Log("Could not locate a CloudController object. You have to have exactly one CloudController in the scene.");
					return null;
				}
			}
			return sharedInstance;
		}
	}
	
	void				bootstrap(	) {
		// With no network at all, the connection check is skipped. Load is still announced on the
		// next frame so listeners are not left waiting.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			BBAnimationHelper.playOnNextFrame(this, () => BBNotificationServer.instance.postNotification("BBCloudControllerDidLoad"));
			return;
        }
		
		Action isConnectedCallback = () => {
			internetIsAvailable = true;
			BBHashTable networkHash = new BBHashTable();
			// Stored as the string "1" here and "0" offline, so config readers see one key either
			// way.
			networkHash["internetIsAvailable"] = "1";
			Debug.Log("Internet detected");
			
			BBConfigManager.instance.addGameConfigEntries(networkHash);
			// Base credentials must be set before any individual service is started.
			CloudServices.startCloudServices(apiKey,secretKey);
			
			
		    // Each Inspector flag picks which services start. Services left off are not
		    // initialised by this method.
		    if (storageService) {
		        CloudServices.startStorageService(dbName);
		    }
		    if (userService) {
		        CloudServices.startUserService();
		    }
		    if (loggingService) {
		        CloudServices.startLogginService();
		    }
		    if (socialService) {
		        CloudServices.startSocialService();
		    }
		    if (uploadService) {
		        CloudServices.startUploadService();
		    }
		    if (customCodeService) {
		        CloudServices.startCustomCodeService();
		    }
			if(useFakeUserID) {
				PlayerPrefs.SetString("FEARfbid",fakeUserID);
			}
			
			CloudServices.logEvent("MainInterface","launched app");
		
			BBAnimationHelper.playOnNextFrame(this, getDeviceRecord);
		};
		Action isNotConnectedCallback = () => {
			internetIsAvailable = false;
			Debug.Log("Internet unavailable");
			
			BBHashTable networkHash = new BBHashTable();
			networkHash["internetIsAvailable"] = "0";
			
			BBConfigManager.instance.addGameConfigEntries(networkHash);
			BBAnimationHelper.playOnNextFrame(this, () => BBNotificationServer.instance.postNotification("BBCloudControllerDidLoad"));
		};
		useFakeUserID = false;
		BBDownloader.checkInternetConnection(this,isConnectedCallback,isNotConnectedCallback);
	}
	
	public void				storeNewDeviceRecord(string newID) {			
		// Clearing first keeps old keys out of the new record.
		userRecord.Clear();
		userRecord["solvedexUserID"] = newID;
		userRecord["device"] = SystemInfo.deviceModel;
		userRecord["os"] = SystemInfo.operatingSystem;
		// The trading-card ID starts out equal to the device ID, which links the deck to this
		// record.
		userRecord["tcid"] = newID;
		
		string jsonString = BBJSONParser.JsonEncode(userRecord);
		
		CloudServices.putJSON(jsonString,"device_records",(cb)=>{
			if (cb.responseObject == null) {
				Debug.Log("could not set user record in cloud");
	        } else {
	            Debug.Log("successfully stored");
	            // The ID is persisted only once the cloud accepts the record; after a failed save
	            // it stays unset and the next launch builds a new ID.
	            PlayerPrefs.SetString("solvedexUserID",userRecord["solvedexUserID"] as string);
	        }
				Debug.Log("postNotification? BBCloudControllerDidLoad");
				BBNotificationServer.instance.postNotification("BBCloudControllerDidLoad");
		});
	}
	public void				setUserAttribute(string userKey, string userValue) {
		userRecord[userKey] = userValue;
	}
	
	public void				saveUserRecord() {
		// Offline changes are dropped, not queued; they stay only in userRecord in memory.
		if(!internetIsAvailable) {
			return;
		}
		string jsonString = BBJSONParser.JsonEncode(userRecord);
		CloudServices.putJSON(jsonString,"device_records",(cb) => {
			if (cb.responseObject == null) {
				Debug.Log("could not set user record in cloud");
	        } else {
	            Debug.Log("successfully stored");
	            PlayerPrefs.SetString("solvedexUserID",userRecord["solvedexUserID"] as string);
	        }
		});
	}
	
	public void				testCloudCode() {
		Debug.Log("!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#");
		CloudServices.callCloudCode("TESTCOMMAND",(cb) => {
				Debug.Log("!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#");
				Debug.Log("!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#");
				Debug.Log("!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#");
				Debug.Log("!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#!@#");
				if (cb.responseObject == null) {
					Debug.Log("something bad "+cb.responseException);
		        } else {
		            Debug.Log("Good! Code!");
		            JObject jObject = (JObject)cb.responseObject;
		            Debug.Log("objectName is : "+(string) jObject["name"]);
		            Debug.Log("Success : "+cb.responseObject);
		        }
			});
		
	}
	
	public void				getDeviceRecord() {
		Debug.Log("boot: getting device record");
		BBNotificationServer.instance.postNotification("StartupDidBeginNewStep");
		if(!PlayerPrefs.HasKey("solvedexUserID")) {
			// Only a first launch builds an ID: current ticks, then device name, then a number
			// from 0 to 9999 (Range excludes 10000), e.g. ticks + "Phone" + "42". It is saved
			// before the lookup so every later launch queries the same ID.
			string newID = DateTime.Now.Ticks.ToString()+SystemInfo.deviceName+UnityEngine.Random.Range(0,10000);
			PlayerPrefs.SetString("solvedexUserID",newID);
		}
		string userID = PlayerPrefs.GetString("solvedexUserID","none");
		CloudServices.getJSON("solvedexUserID",userID,"device_records",(cb) => {
			if (cb.responseObject == null) {
				Debug.Log("No record found for id:"+userID+", will create a new one.");
				// The new record's save posts BBCloudControllerDidLoad in both its success and
				// failure branches, so startup proceeds even when the cloud write fails.
				storeNewDeviceRecord(userID);
	        } else {
	            Debug.Log("Found record for "+userID);
				
				Storage storage = (Storage)cb.responseObject;
		        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
				for (int i = 0; i < jsonDocList.Count; ++i)
		        {
					BBHashTable userRecordTemp = BBJSONParser.JsonDecode(jsonDocList[i].GetJsonDoc()) as BBHashTable;
					userRecord.addEntries(userRecordTemp);
		        }
				
				// A found record with no "tcid" skips the deck step, so DidLoad has to be posted
				// here instead.
				if(userRecord.ContainsKey("tcid")) {
					getTradingCardDeck(userRecord["tcid"] as string);
				} else {
					BBNotificationServer.instance.postNotification("BBCloudControllerDidLoad");
				}
				
			}
			// Posted for both outcomes, whether or not a record was found.
			BBNotificationServer.instance.postNotification("DeviceRecordDidComplete");
		});
	}
	
	public void 			getTradingCardGifts(string fbid) {
		CloudServices.getJSON("facebookID",fbid,"facebook_card_trades",(cb) => {
			
			if (cb.responseObject == null) {
				Debug.Log("No gifts found");
				BBHashTable giftHash = new BBHashTable();
				giftHash["hasuncollectedgifts"] = 0;
				BBConfigManager.instance.addGameConfigEntries(giftHash);
	        } else {
				int giftCount = 0;
				Storage storage = (Storage)cb.responseObject;
		        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
				for (int i = 0; i < jsonDocList.Count; ++i)
		        {
					BBHashTable gift = BBJSONParser.JsonDecode(jsonDocList[i].GetJsonDoc()) as BBHashTable;
					// The storage document ID is kept with each gift so that exact document can be
					// addressed later.
					gift["documentID"] = jsonDocList[i].GetDocId();
					// Gifts are appended, and entries from earlier calls are kept.
					giftsToCollect.Add(gift);
					giftCount++;
		        }
				
				Debug.Log("Found a gift! "+giftCount);
				BBHashTable giftHash = new BBHashTable();
				giftHash["hasuncollectedgifts"] = giftCount.ToString();
				BBConfigManager.instance.addGameConfigEntries(giftHash);
				
			}
			BBNotificationServer.instance.postNotification("GiftCheckDidComplete");
		});
	}
	
	public void				getTradingCardDeck(string tcid) {
		Debug.Log("boot: getting trading card record");
		BBNotificationServer.instance.postNotification("StartupDidBeginNewStep");
		
		// The cloud is queried only when the card controller asks for it. Both branches end in
		// finishGetTradingCards, so startup is never left waiting on this step.
		if(BBTradingCardController.instance.needsToLoadDeckFromCloud()) {
			Debug.Log("need to check cloud for trading cards");
			CloudServices.getJSON("tcid",tcid,"trading_card_decks",(cb) => {
				if (cb.responseObject == null) {
					Debug.Log("No cards found");
		        } else {
		            Debug.Log("Found cards "+cb.responseObject.GetType());
					
					BBHashTable deck = new BBHashTable();
					Storage storage = (Storage)cb.responseObject;
			        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
					for (int i = 0; i < jsonDocList.Count; ++i)
			        {
						// All returned documents are merged into one deck before it is handed
						// over.
						deck.addEntries(BBJSONParser.JsonDecode(jsonDocList[i].GetJsonDoc()) as BBHashTable);
			        }
					BBTradingCardController.instance.loadDeck(deck);
				}
				finishGetTradingCards();
			});
		} else {
			finishGetTradingCards();
		}
		
	}
	
	public void				finishGetTradingCards() {
		BBNotificationServer.instance.postNotification("BBCloudControllerDidLoad");
		BBNotificationServer.instance.postNotification("TradingCardDeckCheckDidComplete");
		// Without an "fbid" the gift check never runs and GiftCheckDidComplete is never posted.
		if(userRecord.ContainsKey("fbid")) {
			getTradingCardGifts(userRecord["fbid"] as string);
		}
	}
	
	public void				saveTradingCardDeck(BBHashTable deck) {	
		if(!internetIsAvailable) {
			return;
		}
		// Stamps the caller's deck with "tcid", the key getTradingCardDeck queries by.
		deck["tcid"] = userRecord["tcid"];
		string jsonString = BBJSONParser.JsonEncode(deck);
		CloudServices.putJSON(jsonString,"trading_card_decks",(cb) => {
			if (cb.responseObject == null) {
				Debug.Log("saveTradingCardDeck fail!");
			} else {
				Debug.Log("saveTradingCardDeck success");
			}
		});
	}
	
}
