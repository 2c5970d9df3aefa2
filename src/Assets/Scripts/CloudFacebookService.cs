/*
 * Wraps the Facebook SDK behind one shared instance. prewarm starts the SDK, and loginFacebookUser
 * logs in with email and publish rights and then fetches "/me". That reply's decoded JSON replaces
 * the static userData table that getUserData reads. The SDK replies come back through callbacks,
 * and failed logins, loads and posts are logged.
 */
using System;
using UnityEngine;

public class CloudFacebookService {
	
	public static readonly CloudFacebookService instance = new CloudFacebookService();
	
	static BBHashTable userData = new BBHashTable();
	
	public void prewarm(Action ready) {
		FB.Init(ready);
	}
	
	public bool facebookIsLoggedIn() {
		return FB.IsLoggedIn;
	}
	
	public void loadUserData(Action done) {
		loadUserData(done, null);
	}
	
	void loadUserData(Action done, Action fail) {
		FB.API("/me", Facebook.HttpMethod.GET, delegate(FBResult result) {
			if (result.Error != null) {
				Debug.Log("could not load facebook user data: " + result.Error);
				if (fail != null) {
					fail();
				}
				return;
			}
			// The whole table is replaced, so fields from an earlier user do not linger.
			userData = BBJSONParser.JsonDecode(result.Text) as BBHashTable;
			done();
		});
	}
	
	public void loginFacebookUser(Action ok, Action fail) {
		FB.Login("email,publish_actions", delegate(FBResult result) {
			if (result.Error != null || !FB.IsLoggedIn) {
				Debug.Log("facebook login failed: " + result.Error);
				fail();
				return;
			}
			// ok runs only once the user data has loaded; a failed load calls fail instead.
			loadUserData(ok, fail);
		});
	}
	
	public static string getUserData(string field) {
		return userData[field] as string;
	}
	
	public static void postToUserFeed(string link, string title, string caption, string description, string imageURL, Action done) {
		FB.Feed(link: link, linkName: title, linkCaption: caption, linkDescription: description, picture: imageURL, callback: delegate(FBResult result) {
			if (result.Error != null) {
				Debug.Log("could not post to the facebook feed: " + result.Error);
			}
			// done runs whether or not the post failed.
			done();
		});
	}
}
