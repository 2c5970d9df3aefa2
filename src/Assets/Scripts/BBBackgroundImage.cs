/*
 * Shows a background image on the absolute back layer, configured through the chunk actions
 * "scaleMode", "scale" and "image". setImage strips the extension and reads a "{width,height}"
 * size from config under "image size <name>". It scales the widget to fill or fit the screen and
 * then loads the texture. If no size entry exists, the placeholder image and its size are used
 * instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BBBackgroundImage : BBBelreLinPrefab
{
	
	/// <summary>
	/// setImage reads this mode when it sizes the widget, so a "scaleMode" action must come before
	/// "image" to affect it.
	/// </summary>
	BBImageScaleMode scaleMode;
	string imageName;
	
	public UIWidget widget;

	public override BBMMPrefabLayer mmLayer ()
	{
		return BBMMPrefabLayer.absolutePositionBack;
	}

	public override void prefabShouldShow ()
	{
	}
	
	public override void setPrefabPreset(BBContentBlockPreset preset) {
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		if(action == "scaleMode") {
			scaleMode = BBSystemHelper.scaleModeFromString(chunk["value"] as string);
			return true;
		}
		if(action == "scale") {
			// Scales uniformly on all three axes by the given factor.
			transform.localScale = Vector3.one * BBSystemHelper.floatFromHashObject(chunk["value"]);
			return true;
		}
		if(action == "image") {
			setImage(chunk["value"] as string);
			return true;
		}
		return false;
	}
	public void setImage(string imageName) {
		imageName = imageName.Replace(".png", string.Empty).Replace(".jpg", string.Empty).Replace(".jpeg", string.Empty);
		string rawSize = BBConfigManager.instance.stringForKey("image size " + imageName);
		if(rawSize == null) {
			Debug.Log ("CANNOT FIND IMAGE SIZE FOR: " + imageName);
			setPlaceholderImage();
			return;			
		}
		setSizeFromRaw(rawSize);
		widget.mainTexture = BBResourceLoader.imageWithName(imageName);
	}
	
	public void setPlaceholderImage() {
		string rawSize = BBConfigManager.instance.stringForKey("image size placeholder");
		// Without a placeholder size entry the widget keeps its current scale and only the texture
		// changes.
		if(rawSize != null) {
			setSizeFromRaw(rawSize);
		}
		
		widget.mainTexture = BBResourceLoader.imageWithName("placeholder");
	}
	
	public void setSizeFromRaw(string raw) {
		if(raw == null) {
			return;
		}
		// "{512,256}" becomes "512,256" and then [512, 256]; any other number of values leaves the
		// scale unchanged.
		string stringSize = raw.Replace("{", string.Empty).Replace("}", string.Empty);
		List<int> size = BBContentBlockPreset.splitInts(stringSize, ",");
		if(size.Count == 2) {
			float width = size[0];
			float height = size[1];
			Vector3 resolutionScale = ResolutionAdjustment.resolutionScale(transform);
			// The screen-space rectangle is divided by the resolution scale to get local units; z
			// is derived from this object's scale, not the widget's.
			if(scaleMode == BBImageScaleMode.FILLSCREEN) {
				Rect fillScreen = ResolutionAdjustment.fillScreen(new Rect(0 ,0, width, height));
				widget.transform.localScale = new Vector3(fillScreen.width / resolutionScale.x, fillScreen.height / resolutionScale.y, transform.localScale.z / resolutionScale.z);
			} else {
				Rect fitToScreen = ResolutionAdjustment.fitToScreen(new Rect(0 ,0, width, height));
				widget.transform.localScale = new Vector3(fitToScreen.width / resolutionScale.x, fitToScreen.height / resolutionScale.y, transform.localScale.z /resolutionScale.z);
			}
		}
	}
}
