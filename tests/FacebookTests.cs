using System;
using System.IO;
using StbImageSharp;
using UnityEngine;
using Xunit;

public class FacebookTests {

	/// <summary>
	/// Friend IDs. Tom's has to appear in the app-request reply and in the trade record the card
	/// gift writes.
	/// </summary>
	const string Ann = "10000000000000002", Tom = "10000000000000003";

	// Play's scenes online (a bookstore address: here a folder with no books), signed out of Facebook.
	static void Online() {
		SignedOut();
		World.Start("-bookURL", new Uri(Path.GetTempPath()).AbsoluteUri + "gamebook-no-store/");
	}

	static void SignedOut() {
		// FB keeps its login, posts and photos across tests. Without clearing them, Assert.Single
		// would also count posts left by earlier tests.
		FB.Logout();
		FB.posts.Clear();
		FB.photos.Clear();
	}

	static void AtTheRaven() {
		Online();
		World.Tap("Feed the Facebook raven");
	}

	static void AssertAt(string namedSection) {
		// The book's config maps "named section X" to a section ID, so tests compare against it
		// and never hard-code the ID.
		Assert.Equal(BBConfigManager.instance.intForKey("named section " + namedSection), BBMasterLayout.instance.currentSectionID);
	}

	static BBHashTable Trade(string facebookID) {
		BBHashTable found = null;
		// found is returned right after getJSON. The callback therefore has to run before getJSON
		// returns, or this always gives null.
		CloudServices.getJSON("facebookID", facebookID, "facebook_card_trades", delegate(CloudCallback callback) {
			if (callback.responseObject != null) {
				// Only the first stored document for the ID is decoded.
				found = BBJSONParser.JsonDecode(((com.shephertz.app42.paas.sdk.csharp.storage.Storage)callback.responseObject).GetJsonDocList()[0].GetJsonDoc()) as BBHashTable;
			}
		});
		return found;
	}

	[Fact]
	public void TheSettingsButtonLogsInShowsTheNameAndLogsOut() {
		Online();
		World.Tap("Menu");
		World.Tap("Log in to Facebook");
		string screen = World.Screen();
		Assert.Contains("Local Player", screen);
		Assert.DoesNotContain("Log in to Facebook", screen);
		// The login stores the Facebook ID under "FEARfbid". The gift test sets this key itself
		// before it looks for gifts.
		Assert.Equal(FB.localUserId, PlayerPrefs.GetString("FEARfbid"));
		Assert.NotNull(World.Find<FacebookLogin>().faceQuad.renderer.material.mainTexture);
		World.Tap("Log out of Facebook");
		Assert.False(FB.IsLoggedIn);
		// Screen text shows a tappable button as "[n] label", so "] " marks a button rather than
		// plain text.
		Assert.Contains("] Log in to Facebook", World.Screen());
	}

	[Fact]
	public void TheLoadingPanelShowsTheTextOfTheStep() {
		AtTheRaven();
		// The tap is followed by only 5 frames, so the waiting text is caught while the step is
		// still running.
		World.Tap("Send it your hero's portrait", 5);
		Assert.Contains("Waiting for Facebook...", World.Screen());
	}

	[Fact]
	public void ShareAvatarLogsInAndPostsTheJpegPhoto() {
		AtTheRaven();
		World.Character.playerName = "Ada";
		World.Tap("Send it your hero's portrait");
		Assert.Contains("Ada crossed the river in the Sample book.", World.Screen());
		World.Tap("Post it on Facebook");
		Assert.True(FB.IsLoggedIn);
		var photo = Assert.Single(FB.photos);
		Assert.Equal("Ada crossed the river in the Sample book.\nhttps://gamebooks.example/sample", photo["message"]);
		// A JPEG file always starts with the bytes FF D8.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, ((byte[])photo["source"])[..2]);
		AssertAt("facebookavatargood");
	}

	[Fact]
	public void SharePostLogsInAndPostsTheLinkToTheFeed() {
		AtTheRaven();
		World.Tap("Tell your friends about the book");
		var post = Assert.Single(FB.posts);
		Assert.Equal("https://gamebooks.example/sample", post["link"]);
		Assert.Equal("The Sample book", post["name"]);
		Assert.Equal("A gamebook by the river", post["caption"]);
		Assert.Equal("https://gamebooks.example/sample/cover.jpg", post["picture"]);
		Assert.DoesNotContain("Waiting for Facebook...", World.Screen());
	}

	[Fact]
	public void CardTradeListsTheFriendsAndGivesTheCard() {
		AtTheRaven();
		BBTradingCardController.instance.addCardToDeck("01ferryman");
		World.Tap("Give The Ferryman card to a friend");
		string screen = World.Screen();
		Assert.Contains("] Ann Reed", screen);
		Assert.Contains("] Tom Hale", screen);
		World.Tap("Ann Reed");
		Assert.Contains("Give it to Ann Reed?", World.Screen());
		World.Tap("Yes, give it");
		AssertAt("tradecardsucess");
		Assert.Equal(0, BBTradingCardController.instance.quantityOfCard("01ferryman"));
	}

	[Fact]
	public void GiftsSentToThePlayerAreCollectedIntoTheDeck() {
		Online();
		PlayerPrefs.SetString("FEARfbid", FB.localUserId);
		// One gift is addressed to the player and one to Tom. Only the player's may show up and
		// reach the deck.
		CloudServices.putJSON("{\"facebookID\":\"" + FB.localUserId + "\",\"action\":\"gain\",\"qty\":\"1\",\"giftID\":\"02crow\",\"fromID\":\"" + Ann + "\",\"fromName\":\"Ann Reed\"}", "facebook_card_trades", null);
		CloudServices.putJSON("{\"facebookID\":\"" + Tom + "\",\"action\":\"gain\",\"qty\":\"1\",\"giftID\":\"03ogre\",\"fromID\":\"" + Ann + "\",\"fromName\":\"Ann Reed\"}", "facebook_card_trades", null);
		World.Tap("Feed the Facebook raven");
		World.Tap("Look for gifts from friends");
		string screen = World.Screen();
		Assert.Contains("Your friend Ann Reed sent you The Crow", screen);
		Assert.DoesNotContain("Grub the Ogre", screen);
		Assert.DoesNotContain("Waiting for Facebook...", screen);
		World.Tap("Keep the card");
		Assert.Equal(1, BBTradingCardController.instance.quantityOfCard("02crow"));
		Assert.Equal(0, BBTradingCardController.instance.quantityOfCard("03ogre"));
		// A collected gift leaves nothing under the player's ID and reappears under ID +
		// "_completed", so it cannot be collected a second time.
		Assert.Null(Trade(FB.localUserId));
		Assert.NotNull(Trade(FB.localUserId + "_completed"));
	}

	[Fact]
	public void TheDebugPanelButtonsLogInPostAndAsk() {
		Online();
		FacebookTest panel = Scenes.FacebookTestPanel();
		EngineHost.Frame();
		Assert.Contains("Send App Request", EngineHost.GUIButtons);
		// One frame after each click lets the panel's GUI act on it before the next button.
		foreach (string button in new[] { "Login", "profile", "Dog", "Send App Request" }) {
			EngineHost.ClickGUI(button);
			EngineHost.Frame();
		}
		Assert.Equal("Local Player is logged in", panel.nameMesh.text);
		Assert.Equal("player@example.com", panel.emailMesh.text);
		Assert.NotNull(panel.profilePicRenderObject.renderer.material.mainTexture);
		Assert.Equal("https://gamebooks.example/dog", Assert.Single(FB.posts)["link"]);
		Assert.Contains("app request returned:{\"request\":", panel.theStatus.text);
		Assert.Contains(Tom, panel.theStatus.text);
	}

	[Fact]
	public void TheDebugPanelShowsAFriendsPictureAndUploadsTheScreenshot() {
		Online();
		FacebookTest panel = Scenes.FacebookTestPanel();
		EngineHost.Frame();
		// "Friends" is pressed once before the login so the error path runs, then again once
		// logged in.
		foreach (string button in new[] { "Friends", "Login", "Friends", "Image Upload" }) {
			EngineHost.ClickGUI(button);
			EngineHost.Frames(3);
		}
		// signed out, the friends request answers an error: shown, and the panel goes on
		Assert.StartsWith("tryToGetFriends\nfriendsCallback\nerror:", panel.theStatus.text);
		Assert.Empty(EngineHost.Errors);
		Assert.NotNull(panel.installedFriend1.renderer.material.mainTexture);
		Assert.Same(panel.testScreenshot, panel.quad.renderer.material.mainTexture);
		// The upload lands as a file named "<facebook ID>_screenshot2" under app42/upload.
		byte[] uploaded = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "app42", "upload", FB.localUserId + "_screenshot2"));
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, uploaded[..2]);
	}

	[Fact]
	public void TheJpegDecodesToTheTexturesSizeAndColours() {
		var texture = new Texture2D(20, 12, TextureFormat.RGB24, false);
		var pixels = new Color[240];
		for (int i = 0; i < 240; i++) {
			// The texture is 20x12, so 240 pixels. i % 20 < 10 is the left half, and i < 120 is
			// the first 6 rows, which are the bottom in texture order. The result is red
			// bottom-left, blue bottom-right, white top-left and black top-right.
			pixels[i] = i % 20 < 10 ? (i < 120 ? new Color(1, 0, 0) : Color.white) : (i < 120 ? new Color(0, 0, 1) : Color.black);
		}
		texture.SetPixels(pixels);
		var encoder = new JPGEncoder(texture, 90);
		encoder.doEncoding();
		Assert.True(encoder.isDone);
		ImageResult image = ImageResult.FromMemory(encoder.GetBytes(), ColorComponents.RedGreenBlue);
		Assert.Equal(20, image.Width);
		Assert.Equal(12, image.Height);
		// JPEG rows run from the top, texture rows from the bottom
		int[][] expected = { new[] { 255, 255, 255 }, new[] { 0, 0, 0 }, new[] { 255, 0, 0 }, new[] { 0, 0, 255 } };
		// Each point is (x, y) with y counted from the top. The data index is (y * 20 + x) * 3 +
		// c, so (3, 9) starts at 549. The ±12 margin absorbs JPEG loss at quality 90.
		int[][] at = { new[] { 3, 2 }, new[] { 16, 2 }, new[] { 3, 9 }, new[] { 16, 9 } };
		for (int i = 0; i < 4; i++) {
			for (int c = 0; c < 3; c++) {
				Assert.InRange(image.Data[(at[i][1] * 20 + at[i][0]) * 3 + c], expected[i][c] - 12, expected[i][c] + 12);
			}
		}
	}

	[Fact]
	public void TheTradeRecordNamesTheFriendTheCardAndTheSender() {
		AtTheRaven();
		BBNotificationServer.instance.postNotification("TryFacebookLogin");
		// These three pickupConfig tags set the same config keys the book's trade pages set.
		foreach (string[] config in new[] { new[] { "card to trade", "04bard" }, new[] { "card person to trade", "Tom Hale" }, new[] { "card fb id to trade", Tom } }) {
			World.Character.applyTag(new BBHashTable { { "type", "pickupConfig" }, { "configKey", config[0] }, { "configValue", config[1] } });
		}
		World.Read(76);
		AssertAt("tradecardsucess");
		BBHashTable record = Trade(Tom);
		Assert.Equal("gain", record["action"]);
		Assert.Equal("1", record["qty"]);
		Assert.Equal("04bard", record["giftID"]);
		Assert.Equal(FB.localUserId, record["fromID"]);
		Assert.Equal("Local Player", record["fromName"]);
	}

	[Fact]
	public void TradeWithNoFriendsReachesTheNoFriendsSection() {
		AtTheRaven();
		FB.friends.Clear();
		World.Tap("Give The Ferryman card to a friend");
		AssertAt("facebooknofriends");
		Assert.Contains("None of your friends has the book yet.", World.Screen());
	}

	[Fact]
	public void OfflineTheLoginFailsAndNothingIsPosted() {
		SignedOut();
		// With no -bookURL the game starts offline, so the login has to fail.
		World.Start();
		World.Tap("Feed the Facebook raven");
		World.Tap("Tell your friends about the book");
		Assert.False(FB.IsLoggedIn);
		Assert.Empty(FB.posts);
		Assert.DoesNotContain("Waiting for Facebook...", World.Screen());
	}
}
