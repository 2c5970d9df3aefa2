/*
 * Drives the Facebook login UI. StartFacebook hides the login, logout, name and face objects,
 * prewarms CloudFacebookService and observes TryFacebookLogin. After the prewarm, an existing
 * session loads user data, stores the ID and name, shows the player and posts FacebookDidLogin;
 * without one, the login button appears. tryLogin is guarded by isLoggingIn and shows a half
 * blackout until its success or failure callback clears it and posts FacebookDidLogin or
 * FacebookLoginDidFail. Friends are fetched page by page into friendsList, duplicate ids are
 * dropped, and FacebookDidGetFriends is posted after the last page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookLogin : MonoBehaviour
{
    public BBTextMesh nameLabel;
	
	public GameObject loginButton;
	public GameObject logoutButton;
	
	
	public GameObject faceQuad;
	
	public List<BBHashTable> friendsList = new List<BBHashTable>();

	
	public string myID;
	public string myName;
	
	
	public bool isLoggingIn;
	
	// started with the objects that wait for the cloud (CloudController.internetIsAvailable)
	void bootstrap()
	{
		StartFacebook();
	}
	
    public void StartFacebook()
    {
		
		if (loginButton != null)
			loginButton.SetActive(false);
			
		if (logoutButton != null)
			logoutButton.SetActive(false);
		
		if (nameLabel != null)
			nameLabel.gameObject.SetActive(false);
			
		if (faceQuad != null)
			faceQuad.SetActive(false);
			
		
		
		CloudFacebookService.instance.prewarm(delegate() {
		facebookDidBecomeActive();
		});
		
		
		// The observer is registered under the same name as the TryFacebookLogin method below.
		BBNotificationServer.instance.addObserver(this.gameObject, "TryFacebookLogin");
	}
	

	
	public void facebookDidBecomeActive()
	{
		Debug.Log("facebook logged in! " + CloudFacebookService.instance.facebookIsLoggedIn());
		
		if (CloudFacebookService.instance.facebookIsLoggedIn())
		{
			CloudFacebookService.instance.loadUserData(delegate() {
				
					// Fake data is set first, so setFacebookUserData overwrites myID and myName
					// with the real user's values when it runs.
					loadFakeFriendsList();
					setFacebookUserData();
					
			        updatePlayerDisplay();
					
					CloudServices.logEvent("Social", "Facebook Login");
					
					BBNotificationServer.instance.postNotification("FacebookDidLogin");
			    });
			
		}else
		{
	
			if (loginButton != null)
			loginButton.SetActive(true);
		}
		
		
	}
	
	public void TryFacebookLogin()
	{

		tryLogin();
	}
	
	public void TryFacebookLogout()
	{
		FB.Logout();

		// Logout restores the logged-out UI with only the login button showing.
		logoutButton.SetActive(false);
		faceQuad.SetActive(false);
		nameLabel.gameObject.SetActive(false);
		
		
		loginButton.SetActive(true);
	}
	
	public void loadFakeFriendsList()
	{
		
		if (CloudController.instance.useFakeUserID)
		{
			// A key such as "test fb user id 42" gives the id "42", and the key's config value
			// becomes the friend's name.
			List<string> fakeIDs = 	BBConfigManager.instance.allKeysThatStartWith("test fb user id ");
				
			for (int i =0; i < fakeIDs.Count; i++)
			{
				Debug.Log("ID "+fakeIDs[i]);
				
				BBHashTable fakeFriend = new BBHashTable();
				
				string newID = 	fakeIDs[i].Replace("test fb user id ",string.Empty);
				
				string newName = 	BBConfigManager.instance.stringForKey(fakeIDs[i]);
				
				fakeFriend["name"] = 	newName;
				fakeFriend["id"] = 	newID;
				
				addFriendRecord(fakeFriend);

				//add fake friends to the list
			}
			
			myID = CloudController.instance.fakeUserID;
			myName =BBConfigManager.instance.stringForKey("test fb user id "+myID);

			// The fake identity goes to the same PlayerPrefs keys that setFacebookUserData writes.
			PlayerPrefs.SetString("FEARfbid", myID);
			PlayerPrefs.SetString("FEARfbname", myName);
			
		}
	}
	
	public void setFacebookUserData()
	{
		// This is skipped while a login is in progress; the success callback clears isLoggingIn
		// before calling it.
		if (isLoggingIn)
			return;
			
		if (!CloudFacebookService.instance.facebookIsLoggedIn())
			return;
			
		myID = CloudFacebookService.getUserData("id");
		myName = CloudFacebookService.getUserData("name");
			
		// The ID and name are saved both to the cloud user record and locally.
		CloudController.instance.setUserAttribute("fbid", myID);
		CloudController.instance.setUserAttribute("fbname", myName);
		CloudController.instance.saveUserRecord();
		
		//PlayerPrefs------------
		PlayerPrefs.SetString("FEARfbid", myID);
		PlayerPrefs.SetString("FEARfbname", myName);
	}

	
	public void tryLogin()
	{
		if (isLoggingIn)
			return;
		

		// If already logged in, success is posted at once; with no internet, failure is posted at
		// once; either way the UI is left unchanged.
		if(CloudFacebookService.instance.facebookIsLoggedIn())
		{
		
			BBNotificationServer.instance.postNotification("FacebookDidLogin");
			return;
		}else
		{
			if (!CloudController.instance.internetIsAvailable)
			{
				BBNotificationServer.instance.postNotification("FacebookLoginDidFail");
				return;
			}
		}
		
		loginButton.SetActive(false);
		isLoggingIn = true;
		
		BBBlackoutPanel.halfBlack();
		Debug.Log("try login!");
		
		System.Action successLogin = delegate() {
		// The flag is cleared first so that setFacebookUserData below isn't skipped.
		isLoggingIn = false;

		Debug.Log("Login Success!");
		
		BBBlackoutPanel.clear();
		
		setFacebookUserData();
		
        updatePlayerDisplay();
		
		CloudServices.logEvent("Social", "Facebook Login");

		BBNotificationServer.instance.postNotification("FacebookDidLogin");
		};
		
		System.Action failLogin = delegate() {
		isLoggingIn = false;
		
		BBBlackoutPanel.clear();
		//failure

		Debug.Log("FAIL!");
		
		CloudServices.logEvent("Social", "Facebook Login Failure");
		
		
		BBNotificationServer.instance.postNotification("FacebookLoginDidFail");

		};
		
		CloudFacebookService.instance.loginFacebookUser(successLogin, failLogin);
		
	}
	
    public void tryToGetFriends()
    {
		BBNotificationServer.instance.postNotification( "ChangeFacebookLoadingText",  BBConfigManager.instance.stringForKey("please wait facebook get friends")  );
		
        // Request my friends
        Debug.Log("GET FRIENDS!");
		
        FB.API("/" + FB.UserId + "/friends", Facebook.HttpMethod.GET, friendsCallback);
    }
	
    void friendsCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("cannot find FRIENDS! " + result.Error);
			
			// On error, friendsList keeps what it already has and FacebookDidLogin is posted.
			BBNotificationServer.instance.postNotification("FacebookDidLogin");
            return;
        }

		BBHashTable friendResults =(BBHashTable)BBJSONParser.JsonDecode(result.Text);
		
		BBArrayList friendsData = friendResults["data"] as BBArrayList;
		
		
		for (int i = 0; i < friendsData.Count; i++)
		{
			BBHashTable friend = friendsData[i] as BBHashTable;
			
			BBSystemHelper.debugBBHashTable(friend);
			
			
			addFriendRecord(friend);
		}

		if (friendResults.ContainsKey("paging"))
		{
			BBHashTable friendPage = friendResults["paging"] as BBHashTable;
			
			if (friendPage.ContainsKey("next"))
			{
				string urlString = friendPage["next"] as string;
				
				// The next-page URL is made relative by removing the Graph host, then requested
				// with this same callback, which repeats until a page has no "next".
				urlString  = urlString.Replace("https://graph.facebook.com/", string.Empty);
				
				FB.API(urlString, Facebook.HttpMethod.GET, friendsCallback);
				
				return;//we will fetch again if the server tells us that we haven't gotten all the friends yet
			}
		}
		
		BBNotificationServer.instance.postNotification("FacebookDidGetFriends");
		
    }
	
	//appends the friend to the list of friends if they aren't there already
	public void addFriendRecord(BBHashTable recordToAdd)
	{
		// Records are matched by their "id" string with a linear scan of the list.
		string recordID = recordToAdd["id"] as string;
		
		for (int i = 0; i < friendsList.Count; i++)
		{
			BBHashTable record = friendsList[i];
			
			string sourceID = 	record["id"] as string;
			
			if (recordID == sourceID)
			{
				return;//the record is already in the list
			}
		}
			
			
		friendsList.Add(recordToAdd);
		
	}
	
	public void tryToGetProfile()
	{
        FB.API("/me/picture", Facebook.HttpMethod.GET, profileCallback);
    }

    void profileCallback(FBResult result)
    {
			
			// Without a returned texture the face quad keeps its current image.
			if (result.Texture == null)
				return;
			
			if (faceQuad != null)
			{
				faceQuad.renderer.material.mainTexture = result.Texture;
			}

    }
	

	
	public void updatePlayerDisplay()
	{
		if (loginButton != null)
		{
			loginButton.SetActive(false);
		}
		
		if (faceQuad != null)
		{
			faceQuad.SetActive(true);
		}
		
		if (nameLabel != null)
			nameLabel.gameObject.SetActive(true);
		
		
		// The name comes from the service's user data, not from myName.
		if (nameLabel != null)
			nameLabel.setContent( CloudFacebookService.getUserData("name")  );
		

		logoutButton.SetActive(true);
		
		
		// The profile picture is requested again on every display update.
		tryToGetProfile();
	}
	
}
