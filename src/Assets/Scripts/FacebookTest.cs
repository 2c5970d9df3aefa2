/*
 * A test screen of buttons, drawn every frame with Unity's immediate-mode GUI, that drives
 * Facebook SDK calls and logs progress by appending lines to the status text mesh. Login, wall
 * posts and app requests each start one call and handle the reply in a callback. The friends
 * button walks the friend list page by page and loads the picture of each friend marked installed
 * onto one of three objects, with the shared installedIDs list choosing which object. The image
 * button renders a camera into a texture and shows it on a quad; a coroutine then JPEG-encodes it,
 * saves it to disk and uploads it.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using com.shephertz.app42.paas.sdk.csharp.upload;
using System;
using System.Collections.Generic;
using System.IO;

public class FacebookTest : MonoBehaviour {

    public TextMesh theStatus;
    public TextMesh nameMesh;
    public TextMesh emailMesh;
    public GameObject profilePicRenderObject;
    public GameObject installedFriend1;
    public GameObject installedFriend2;
    public GameObject installedFriend3;

    public TextAsset facebookJSON;

    public Texture2D testScreenshot;
    public Camera screenshotCam;
    public GameObject quad;

    public void Start() {
    }

    List<string> installedIDs = new List<string>();

    void OnGUI() {
        float bw = Screen.width;
        // Every size comes from the screen width only: at 1000 px wide the area sits at (200,
        // 600), is 600 by 600, and each button is at least 100 tall.
        GUILayout.BeginArea(new Rect(bw * 0.2f, bw * 0.6f, bw * 0.6f, bw * 0.6f));

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Login", GUILayout.MinHeight(bw * 0.1f))) {
            // The first delegate fills the name and email meshes from the service's stored user
            // data; the second is empty, so that outcome changes nothing on screen.
            CloudFacebookService.instance.loginFacebookUser(delegate {
                nameMesh.text = CloudFacebookService.getUserData("name") + " is logged in";
                emailMesh.text = CloudFacebookService.getUserData("email");
            }, delegate {
            });
        }

        if (GUILayout.Button("profile", GUILayout.MinHeight(bw * 0.1f))) {
            // SendMessage calls tryToGetProfile by name on every component of this GameObject,
            // this one included; DontRequireReceiver stops it raising an error when no component
            // has that method.
            this.SendMessage("tryToGetProfile", SendMessageOptions.DontRequireReceiver);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Wall Post", GUILayout.MinHeight(bw * 0.1f))) {
            // Posts a fixed link, name, caption, description and image through the cloud service;
            // the callback only logs.
            CloudFacebookService.postToUserFeed("http://gamebooks.example/books/appointment-with-f-e-a-r/",  "I Got: Radiation Dog 'Grrrrrr'", "Appointment with F.E.A.R.", "I got the Radiation Dog trading card! Who wants to trade?", "https://images.example/FEAR/radiationdog.jpeg", delegate {
                Debug.Log("i guess that worked?");
            });
        }

        if (GUILayout.Button("Friends", GUILayout.MinHeight(bw * 0.1f))) {
            tryToGetFriends();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Dog", GUILayout.MinHeight(bw * 0.1f))) {
            // The key chooses which group of entries tryToPostToFeed reads from the JSON asset.
            tryToPostToFeed("05_radiationdog");
        }

        if (GUILayout.Button("cat", GUILayout.MinHeight(bw * 0.1f))) {
            tryToPostToFeed("10_tigercat");
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Send App Request", GUILayout.MinHeight(bw * 0.1f))) {
            sendAppRequest();
        }

        if (GUILayout.Button("Image Upload", GUILayout.MinHeight(bw * 0.1f))) {
            takeScreenshot();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("StoreJSON", GUILayout.MinHeight(bw * 0.1f))) {
            this.SendMessage("testStorage", SendMessageOptions.DontRequireReceiver);
        }
         
        if (GUILayout.Button("retrieveJSON", GUILayout.MinHeight(bw * 0.1f))) {
            this.SendMessage("testRetrieval", SendMessageOptions.DontRequireReceiver);
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Uses the entries whose names end in "default".
    /// </summary>
    public void tryToPostToFeed() {
        tryToPostToFeed("default");
    }

    public void tryToPostToFeed(string key) {
        // The asset is parsed again on every call. Entry names are built as "fbwallpost <field>
        // <key>", so the key "05_radiationdog" reads "fbwallpost link 05_radiationdog", and so on.
        BBHashTable parse = BBJSONParser.JsonDecode(facebookJSON.text) as BBHashTable;

        string theLink = parse["fbwallpost link " + key] as string;
         FB.Feed(link: theLink, linkName: parse["fbwallpost linkname " + key] as string,
            linkCaption: parse["fbwallpost linkcaption "+ key] as string,
            linkDescription: parse["fbwallpost linkdescription "+key] as string,
            picture: parse["fbwallpost image "+key] as string
            , callback: feedCallback
         );
    }

    void feedCallback(FBResult result) {
        theStatus.text += "feedCallback\n";
        if (result.Error != null) {
            theStatus.text += "error:" + result.Error + "\n";
            return;
        } else {
            theStatus.text += "That seemed to work\n";
            // On success the profile picture is fetched again after 3 seconds; Invoke finds the
            // method by name, so renaming tryToGetProfile breaks this silently.
            Invoke("tryToGetProfile", 3f);
        }
    }

    public void tryToGetProfile() {
        theStatus.text += "tryToGetProfile\n";
        string query = "/me/picture";
        // The picture endpoint returns an image, which the SDK exposes as result.Texture.
        FB.API(query, Facebook.HttpMethod.GET, profileCallback);
    }

    void profileCallback(FBResult result) {
        theStatus.text += "profileCallback\n";
        // Success is judged by whether a texture came back, not by result.Error.
        if (result.Texture == null) {
            theStatus.text += "error:" + result.Error + "\n";
            return;
        }
        theStatus.text += "got it!\n" + result.Text;
        profilePicRenderObject.renderer.material.mainTexture = result.Texture;
    }

    /// <summary>
    /// Works like profileCallback, but writes the picture onto the object chosen when the request
    /// was made.
    /// </summary>
    void otherProfileCallback(FBResult result, GameObject installedFriend) {
        theStatus.text += "otherProfileCallback\n";
        if (result.Texture == null) {
            theStatus.text += "error:" + result.Error + "\n";
            return;
        }
        theStatus.text += "got it!\n";
        installedFriend.renderer.material.mainTexture = result.Texture;

    }

    public void tryToGetOtherProfile(string otherID) {
        theStatus.text += "tryToGetOtherProfile\n";
        string query = "/"+otherID+"/picture";
        // The number of IDs recorded so far picks the target: the first goes to installedFriend1,
        // the second to installedFriend2, and the third and every later one to installedFriend3,
        // so later pictures replace one another there.
        installedIDs.Add(otherID);
        GameObject installedFriend = installedIDs.Count == 1 ? installedFriend1 : installedIDs.Count == 2 ? installedFriend2 : installedFriend3;
        // The lambda captures installedFriend, so each reply lands on the object chosen for that
        // request, however many IDs are added before it returns.
        FB.API(query, Facebook.HttpMethod.GET, delegate(FBResult result) { otherProfileCallback(result, installedFriend); });
    }

    void friendsCallback(FBResult result) {
        theStatus.text += "friendsCallback\n";
        if (result.Error != null) {
            theStatus.text += "error:" + result.Error + "\n";
            return;
        }
        Debug.Log("result " + result.Text);
        BBHashTable parse = (BBHashTable)BBJSONParser.JsonDecode(result.Text);

        BBArrayList datalist = parse["data"] as BBArrayList;

        for (int i = 0; i < datalist.Count; i++) {
            BBHashTable friend = datalist[i] as BBHashTable;
            // Only the presence of the "installed" key is checked, not its value.
            if (friend.ContainsKey("installed")) {
                Debug.Log("FOUND ONE! " + friend["id"]);
                    tryToGetOtherProfile(friend["id"] as string);
            }
        }
        // A "next" link is turned into a relative path by removing the Graph API host prefix, then
        // requested with this same callback. Pages therefore chain until one has no "next" or
        // returns an error, and installedIDs keeps growing across pages.
        if (parse.ContainsKey("paging")) {
            BBHashTable paging = parse["paging"] as BBHashTable;
            if (paging.ContainsKey("next")) {
                Debug.Log("PAGING! " + paging["next"]);

                string nextPage = paging["next"] as string;
                nextPage = nextPage.Replace("https://graph.facebook.com/", string.Empty);
                theStatus.text += "tryToGetMOARFriends\n";
                FB.API(nextPage, Facebook.HttpMethod.GET, friendsCallback);
            }
        }
    }

    public void tryToGetFriends() {
        // Clearing the list restarts slot selection, so a new run begins again at
        // installedFriend1.
        installedIDs.Clear();
        theStatus.text += "tryToGetFriends\n";
        // Asks only for the installed field of each friend.
        string query = "/" + FB.UserId + "/friends?fields=installed";
        FB.API(query, Facebook.HttpMethod.GET, friendsCallback);
    }

    void appRequestCallback(FBResult response) {
        theStatus.text += "app request returned:" + response.Text + "\n";
        Debug.Log(response.Text);
    }

    public void sendAppRequest() {
        theStatus.text += "try to send an app request\n";
        string title = "Come and play Appointment with F.E.A.R.!";
        FacebookDelegate callback = appRequestCallback;
        FB.AppRequest(title, null, string.Empty, null, null, string.Empty, string.Empty, callback);
        // This is appended straight after the call, before any reply arrives.
        theStatus.text += "app request sent?\n";
    }

    void screenshotCallback(FBResult response) {
        theStatus.text += "screenshot returned:" + response.Text + "\n";
        Debug.Log(response.Text);
    }

    void takeScreenshot() {
        captureImage();
    }

    public void captureImage() {
        Debug.Log("captureImage");
        // The render target is square, 1024 by 1024, and the read rectangle starts at x = (1024 -
        // 768) / 2 = 128, so the central 768-wide strip is copied at full height.
        int twidth = 768;
        int theight = 1024;

        Texture2D tex = new Texture2D(twidth, theight, TextureFormat.RGB24, false);
        tex.wrapMode = TextureWrapMode.Clamp;

        screenshotCam.enabled = true;
        // The render texture is created on the first capture and reused after that.
        if (screenshotCam.targetTexture == null) {
            screenshotCam.targetTexture = new RenderTexture(theight, theight, 24);
        }
        screenshotCam.Render();
        // ReadPixels reads from RenderTexture.active, so the target must be made active after
        // Render and before the read.
        RenderTexture.active = screenshotCam.targetTexture;
        tex.ReadPixels(new Rect((theight - twidth) / 2f, 0, twidth, theight), 0, 0);
        // Apply uploads the pixels so the quad can show them; passing false for the second
        // argument keeps the texture readable, which JPGEncoder needs when it calls GetPixels.
        tex.Apply(false,false);
        testScreenshot = tex;
        quad.renderer.material.mainTexture = tex;
        StartCoroutine("encodeScreenshot");
        
    }

    IEnumerator encodeScreenshot() {
        yield return null;
        // Quality 75 gives a quantisation scale of 50 inside the encoder.
        JPGEncoder encoder = new JPGEncoder(testScreenshot, 75f);
        encoder.doEncoding();

        while (!encoder.isDone) {
            Debug.Log("waiting...");
            yield return null;
        }
        string dataPath = Application.dataPath;
        // The file is written one folder above Application.dataPath.
        string filename = dataPath + "/../testscreen_f.jpg";
        File.WriteAllBytes(filename, encoder.GetBytes());

        Debug.Log("Screendump saved at : " + filename);
        Debug.Log("Done encoding and bytes ready for use. e.g. send over network, write to disk");
        Debug.Log("Size: " + encoder.GetBytes().Length + " bytes");

        // The upload is named after the user ID; the callback casts the response to Upload and
        // logs the details of each listed file.
        CloudServices.uploadImage(FB.UserId+"_screenshot2", filename, "test screenshot", delegate(CloudCallback callback) {
            Upload upload = (Upload)callback.responseObject;
        IList<Upload.File> fileList = upload.GetFileList();
        for (int i = 0; i < fileList.Count; i++) {
            Debug.Log("fileName is " + fileList[i].GetName());
            Debug.Log("fileType is " + fileList[i].GetType());
            Debug.Log("fileUrl is " + fileList[i].GetUrl());
            Debug.Log("TinyUrl Is  : " + fileList[i].GetTinyUrl());
            Debug.Log("fileDescription is " + fileList[i].GetDescription());
        }
        });
    }
}
