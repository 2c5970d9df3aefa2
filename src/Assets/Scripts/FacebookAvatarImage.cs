/*
 * Renders an avatar through screenshotCam into a 384×512 texture and shows it on renderingObject.
 * It then encodes the texture as a JPEG over several frames and sends the bytes to the delegate
 * through "textureDidEncode". takeImage stores the delegate, shows and refreshes otherParts, then
 * captures; the coroutine hides them again and turns the camera off when encoding ends. The
 * tryToPost methods upload given bytes with FB.API, and jpegCallback reports imageDidFail or
 * imageDidSucceed to the same delegate, so delegateObject must be set before posting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookAvatarImage : MonoBehaviour
{
	
	public Camera screenshotCam;
	
	public GameObject otherParts;
	public GameObject delegateObject;
	
	public GameObject renderingObject;
	private Texture2D lastScreenshot;
	
	public void Start()
	{
		// The extra parts and the camera stay off except during a capture.
		otherParts.SetActive(false);
		screenshotCam.enabled = false;
	}
	
	public void takeImage(GameObject avatarImageDelegate)
	{
		

		this.delegateObject = avatarImageDelegate;
		
		this.otherParts.SetActive(true);
		// These broadcasts let child widgets refresh before the camera renders them.
		otherParts.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		otherParts.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		
		screenshotCam.enabled = true;
		captureImage();
	}
	
    public void captureImage()
    {
        Debug.Log("captureImage");

        int imageWidth = 384;
        int imageHeight = 512;
        Texture2D screenshot = new Texture2D(imageWidth, imageHeight, TextureFormat.ARGB32, false);
        screenshot.wrapMode = TextureWrapMode.Clamp;
		screenshotCam.enabled= true;
        if (screenshotCam.targetTexture == null)
        {
            // The render texture is square at height×height (512×512), and it is kept for later
            // captures.
            screenshotCam.targetTexture = new RenderTexture(imageHeight, imageHeight, 24);
        }
        screenshotCam.Render();
        RenderTexture.active = screenshotCam.targetTexture;
		
		
		// This crops the centre: the x offset is (512-384)/2 = 64, so columns 64 to 447 are read
		// across the full 512 height.
		screenshot.ReadPixels(new Rect((imageHeight-imageWidth)/2f, 0, imageWidth, imageHeight), 0, 0);
		
		
        screenshot.Apply(false, false);

		// Only the latest capture is kept; the previous texture is destroyed before the new one
		// replaces it.
		Destroy(lastScreenshot);
		lastScreenshot = screenshot;
		this.renderingObject.renderer.material.mainTexture = screenshot;
		
		StartCoroutine(encodeScreenshot(screenshot));
		
    }
	
	IEnumerator encodeScreenshot(Texture2D screenshot)
	{
		// Encoding starts a frame after the capture.
		yield return null;
		Debug.Log("ENCODING JPEG");
		JPGEncoder jpgEncoder = new JPGEncoder(screenshot, 100);
		jpgEncoder.doEncoding();
		// The coroutine polls once per frame until the encoder reports isDone.
		while (!jpgEncoder.isDone)
		{
			Debug.Log("waiting...");
			yield return null;
		}
		
		otherParts.SetActive(false);
		screenshotCam.enabled = false;
		
		Debug.Log("POSTING JPEG TO FACEBOOK");
		
		delegateObject.SendMessage("textureDidEncode",jpgEncoder.GetBytes(), SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void tryToPostPNG(byte[] contents)
	{
		WWWForm wwwForm = new WWWForm();
	        wwwForm.AddBinaryData("source", contents, "image.png", "image/png");

			wwwForm.AddField("message", "(THIS IS A TEST) This is my new hero on Appointment with F.E.A.R.! https://fanpage.example/hero");

		string url = "/AppointmentWithFEAR/photos";

		FB.API(url, Facebook.HttpMethod.POST, jpegCallback, wwwForm);
	}

	public void tryToPostJPEGToS3(byte[] contents)
	{
		
		
		WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("source", contents, "image.jpg", "image/jpeg");

		wwwForm.AddField("message", "(THIS IS A TEST) This is my new hero on Appointment with F.E.A.R.! https://fanpage.example/hero");

		string url = "/AppointmentWithFEAR/photos";

		FB.API(url, Facebook.HttpMethod.POST, jpegCallback, wwwForm);
	}
	
	public void tryToPostJPEG(byte[] contents)
	{

		
		WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("source", contents, "image.jpg", "image/jpeg");
		
		string message = BBConfigManager.instance.stringForKey("facebook wall post content");
		
		// The configured message's "<playerName>" placeholder is replaced with the character's
		// player name.
		message = message.Replace("<playerName>", BBGameController.instance.character.playerName);
		

		wwwForm.AddField("message", message);
		

		// This method posts to the logged-in user's own photos rather than the fixed path the
		// other two use.
		string url = "/me/photos";

		FB.API(url, Facebook.HttpMethod.POST, jpegCallback, wwwForm);
		

	}
	
	void jpegCallback(FBResult result)
	{
		// Any error goes to the delegate as imageDidFail, and nothing else is reported.
		if (result.Error != null)
		{
			delegateObject.SendMessage("imageDidFail", SendMessageOptions.DontRequireReceiver);
			return;
		}
		Debug.Log("result:" + result.Text);
		
		
		this.delegateObject.SendMessage("imageDidSucceed", SendMessageOptions.DontRequireReceiver);

	}
	
	
    void postCallback(FBResult result)
    {
        if (result.Error != null)
        {
			delegateObject.SendMessage("imageDidFail", SendMessageOptions.DontRequireReceiver);
            return;
        }
        Debug.Log("result:" + result.Text);
		
		
		this.delegateObject.SendMessage("imageDidSucceed", SendMessageOptions.DontRequireReceiver);
    }


}
