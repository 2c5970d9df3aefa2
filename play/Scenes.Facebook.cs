/*
 * Wires the Facebook features into the control object. It fills the friend list and, with
 * `-facebookTest` yielding "YES", builds the debug panel. It attaches the login component with its
 * settings-panel buttons, name and picture, then sets up the loading and share panels and the
 * avatar photo rig. Last, it appends the Facebook prefabs to the content prefab handler. It reads
 * settingsButtons and the BBMasterPrefabHandler, so AddPanels and AddReading must have run before
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

// Facebook: the sign-in (started with the post-cloud objects; its buttons, name and picture in the settings panel),
// the loading panel whose text the flows change, the avatar photo (its camera's shot) with the share panel, the
// option, friend, card and gift prefabs that the book names, and the host's friends for the sign-in stand-in
// (none with `-noFacebookFriends`).
public static partial class Scenes {

	static void AddFacebook(GameObject control, List<GameObject> postCloud) {
		// Cleared first so no earlier entries survive; if the flag lookup below fails, the list
		// stays empty.
		FB.friends.Clear();
		// Entries are added only when the lookup yields "NO"; any other value leaves the list
		// empty.
		if (BuildTimeConfig.stringWithFlag("-noFacebookFriends") == "NO") {
			FB.friends["10000000000000002"] = "Ann Reed";
			FB.friends["10000000000000003"] = "Tom Hale";
		}

		if (BuildTimeConfig.stringWithFlag("-facebookTest") == "YES") {
			FacebookTestPanel();
		}
		FacebookLogin login = Child(control, "FacebookLogin").AddComponent<FacebookLogin>();
		GameObject account = Child(settingsButtons, "Facebook");
		// Makes a tappable labelled child of the account object whose UIButtonMessage calls the
		// method named by message on the login object; message serves both as the child's name and
		// as the called method.
		GameObject Tap(string text, string message) {
			UIButtonMessage send = Label(account, message, text).AddComponent<UIButtonMessage>();
			send.target = login.gameObject;
			send.functionName = message;
			return send.gameObject;
		}
		login.loginButton = Tap("Log in to Facebook", "TryFacebookLogin");
		login.logoutButton = Tap("Log out of Facebook", "TryFacebookLogout");
		login.nameLabel = Text<BBTextMesh>(account);
		login.faceQuad = Child(account, "Picture");
		login.faceQuad.AddComponent<MeshRenderer>().material = new Material();
		postCloud.Add(login.gameObject);

		GameObject loading = Child(control, "FacebookLoadingPanel");
		Mover(loading, BBTransitionType.pop, new Vector3(-10000f, 0f, 0f));
		loading.AddComponent<BBTextMeshChanger>().myMesh = Text<BBTextMesh>(loading);

		GameObject share = Child(control, "AvatarSharePanel");
		Mover(share, BBTransitionType.pop, new Vector3(-10000f, 0f, 0f));
		share.AddComponent<BBTextSetter>().myText = Text<BBTextMesh>(share);
		Label(share, "Post", "Post it on Facebook").AddComponent<BBActionSendNotification>().notification = "BBShareAvatarOnWall";

		FacebookAvatarImage photo = Child(control, "FacebookAvatarImage").AddComponent<FacebookAvatarImage>();
		photo.screenshotCam = Child(photo.gameObject, "Camera").AddComponent<Camera>();
		photo.otherParts = Child(photo.gameObject, "Avatar");
		photo.renderingObject = Child(photo.gameObject, "Photo");
		photo.renderingObject.AddComponent<MeshRenderer>().material = new Material();

		// Built apart from the list so its jump component, aimed at section
		// "selectfacebookfriend", is added before it joins the prefabs.
		GameObject trade = Link<BBOptionBlock>("FacebookTrade");
		trade.AddComponent<BBOptionJumpToFacebookTrade>().sectionName = "selectfacebookfriend";
		// AddPrefabs takes the first BBMasterPrefabHandler under control and appends these seven,
		// so AddReading must have run already, or the [0] index throws.
		AddPrefabs(control,
			Link<BBOptionBlock>("ShareAvatar").AddComponent<BBShareAvatar>().gameObject,
			Link<BBOptionBlock>("SharePost").AddComponent<BBSharePost>().gameObject,
			trade,
			BlockPrefab("SelectFacebookFriend").AddComponent<BBSelectFacebookFriend>().gameObject,
			BlockPrefab("ShareCard").AddComponent<BBShareCard>().gameObject,
			BlockPrefab("FacebookTradeCard").AddComponent<BBFacebookTradeCard>().gameObject,
			BlockPrefab("CollectGifts").AddComponent<BBCollectGifts>().gameObject);
	}

	// The Facebook debug panel of FacebookTest's own scene: its buttons are drawn with GUILayout.
	public static FacebookTest FacebookTestPanel() {
		FacebookTest panel = new GameObject("FacebookTest").AddComponent<FacebookTest>();
		panel.theStatus = new GameObject("Status").AddComponent<TextMesh>();
		panel.nameMesh = new GameObject("Name").AddComponent<TextMesh>();
		panel.emailMesh = new GameObject("Email").AddComponent<TextMesh>();
		GameObject Quad(string name) {
			GameObject quad = new GameObject(name);
			quad.AddComponent<MeshRenderer>().material = new Material();
			return quad;
		}
		panel.profilePicRenderObject = Quad("Picture");
		panel.installedFriend1 = Quad("Friend1");
		panel.installedFriend2 = Quad("Friend2");
		panel.installedFriend3 = Quad("Friend3");
		panel.screenshotCam = new GameObject("Camera").AddComponent<Camera>();
		panel.quad = Quad("Quad");
		// Inline JSON for the debug panel: its keys pair a wall-post link with a link name for one
		// entry.
		panel.facebookJSON = new TextAsset("{\"fbwallpost link 05_radiationdog\":\"https://gamebooks.example/dog\",\"fbwallpost linkname 05_radiationdog\":\"Radiation Dog\"}");
		return panel;
	}
}
