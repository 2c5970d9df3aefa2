/*
 * Lays out an image block whose texture is picked at random from textureNames. The first action
 * call chooses the texture and tints the quad with the current mood's gradient. When shown, the
 * block looks up the image's pixel size in config. It fits that size into a box limited by screen
 * height and column width, then offsets the quad to the side of the column given by pagePosition.
 * If no size is found, it falls back to a placeholder texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBAbstractImage : BBBelreLinPrefab {

	string imageName;
	public UIWidget widgetOutline;
	public float widgetWidth;

	public BBGradientQuad quadObject;

	public string[] textureNames;
	public float moodPunchupFactor = 0.3f;

	/// <summary>
	/// The block height follows the quad's vertical scale, so it is only meaningful after
	/// setSizeFromRaw has run.
	/// </summary>
	public override float blockHeight() {
		return quadObject.transform.localScale.y + padding.top + padding.bottom;
	}

	public override BBMMPrefabLayer mmLayer() {
		return BBMMPrefabLayer.scrollBack;
	}

	public override void prefabShouldShow() {
		// The config key is the image name with its extension already stripped by setImage.
		string rawSize = BBConfigManager.instance.stringForKey("image size " + imageName);
		if (rawSize == null) {
			Debug.Log("CANNOT FIND IMAGE SIZE FOR: " + imageName);
			setPlaceholderImage();
		} else {
			setSizeFromRaw(rawSize);
			setImagePosition();
		}
	}

	public override void setPrefabPreset(BBContentBlockPreset preset) {
	}

	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		// Only the first call chooses an image; later calls return false and leave it as it is.
		if (imageName != null) return false;
		string theTextureName = textureNames[Random.Range(0, textureNames.Length)];
		setImage(theTextureName);
		return true;
	}

	public void setImage(string textureName) {
		// Appends the texture name to the GameObject's name, extension included.
		name += textureName;
		imageName = textureName.Replace(".png", string.Empty).Replace(".jpg", string.Empty).Replace(".jpeg", string.Empty);
		setTextureOnQuad(BBResourceLoader.imageWithName(imageName));
		setMoodColor();
	}

	public Color moodColorWithLetter(string letter) {
		string mood = BBConfigManager.instance.stringForKey("mood");
		string aliasKey = mood + " mood gradient " + letter;
		Color foundColor = BBConfigManager.instance.colorForKey(aliasKey);
		// Lightens each channel by the same amount; Unity Color does not clamp, so channels can
		// end above 1.
		foundColor.r += moodPunchupFactor;
		foundColor.g += moodPunchupFactor;
		foundColor.b += moodPunchupFactor;
		return foundColor;
	}

	public void setMoodColor() {
		// Uses gradient letters A and C from the mood set named by the "mood" config value.
		quadObject.setGradient(moodColorWithLetter("A"), moodColorWithLetter("C"));
	}

	public void setTextureOnQuad(Texture theTexture) {
		quadObject.renderer.material.mainTexture = theTexture;
	}
	
	public void setPlaceholderImage() {
		string rawSize = BBConfigManager.instance.stringForKey("image size placeholder");
		if (rawSize != null) {
			setSizeFromRaw(rawSize);
		}
		setImagePosition();
		setTextureOnQuad(BBResourceLoader.imageWithName("placeholder"));
	}

	public void setImagePosition() {
		// Reloads padding from config before it is used both here and in blockHeight.
		padding = BBConfigManager.instance.paddingForKey(configKeyForPreset("padding"));
		// Centres the quad half its height below the block top, plus the top padding. For example,
		// a height of 300 and padding.top of 20 give y = -170.
		float positionY = quadObject.transform.localScale.y / -2.0f - padding.top;
		float positionX = 0;
		// widgetWidth comes from setSizeFromRaw, so sizing has to run before positioning. For
		// example, a column of 1000 and a widget of 600 leave 400, which shifts right positions by
		// +200 and left positions by -200.
		float freeSpace = columnWidth - widgetWidth;
		if (pagePosition == BBMMPrefabPosition.rightThird || pagePosition == BBMMPrefabPosition.rightHalf || pagePosition == BBMMPrefabPosition.rightTwoThirds) {
			positionX = freeSpace / 2;
		}
		if (pagePosition == BBMMPrefabPosition.leftThird || pagePosition == BBMMPrefabPosition.leftHalf || pagePosition == BBMMPrefabPosition.leftTwoThirds) {
			positionX = freeSpace / -2;
		}
		quadObject.transform.localPosition = new Vector3(positionX, positionY, quadObject.transform.localPosition.z);
		widgetOutline.transform.localPosition = new Vector3(positionX, positionY, widgetOutline.transform.localPosition.z);
	}

	public void setSizeFromRaw(string raw) {
		// Both limits are config fractions: the height is relative to the screen and the width is
		// relative to the column.
		float maxHeight = BBConfigManager.instance.floatForKey (configKeyForPreset ("max height")) * Screen.height;
		float maxWidth = BBConfigManager.instance.floatForKey (configKeyForPreset ("max width")) * columnWidth;

		if(pagePosition == BBMMPrefabPosition.centerHalf || pagePosition == BBMMPrefabPosition.rightHalf || pagePosition == BBMMPrefabPosition.leftHalf){
			maxWidth = 0.5f * maxWidth;
		}
		if(pagePosition == BBMMPrefabPosition.centerThird || pagePosition == BBMMPrefabPosition.rightThird || pagePosition == BBMMPrefabPosition.leftThird){
			maxWidth = 0.33f * maxWidth;
		}
		if(pagePosition == BBMMPrefabPosition.centerTwoThirds || pagePosition == BBMMPrefabPosition.rightTwoThirds || pagePosition == BBMMPrefabPosition.leftTwoThirds){
			maxWidth = 0.66f * maxWidth;
		}
		if (pagePosition == BBMMPrefabPosition.oversize) {
			maxWidth *= 1.1f;
		}

		if (raw == null) return;
		
		// Expects a size such as "{800,600}"; the braces are stripped and only a result of exactly
		// two integers is used.
		string sanitized = raw.Replace("{", string.Empty).Replace("}", string.Empty);
		List<int> values = BBContentBlockPreset.splitInts(sanitized, ",");
		
		if (values.Count == 2) {
			float actualWidth = values[0];
			float actualHeight = values[1];

			Vector3 resolutionScale = ResolutionAdjustment.resolutionScale(this.transform);
			resolutionScale = Vector3.one;

			Rect newSize = fitToSize(maxWidth, maxHeight, actualWidth, actualHeight);
			// The quad is made 2 units smaller than the outline in each dimension.
			quadObject.transform.localScale = new Vector3(newSize.width / resolutionScale.x - 2.0f , newSize.height / resolutionScale.y  - 2.0f, this.transform.localScale.z / resolutionScale.z);
			widgetOutline.transform.localScale = new Vector3(newSize.width / resolutionScale.x, newSize.height / resolutionScale.y, this.transform.localScale.z / resolutionScale.z);
			widgetWidth = newSize.width / resolutionScale.x;
		}
	}

	/// <summary>
	/// Scales the image first to the full max height, and falls back to the max width if that is
	/// too wide. For a 600x400 limit and a 1000x500 image, the height fit gives 800x400, which is
	/// too wide, so the width fit gives 600x300.
	/// </summary>
	public Rect fitToSize (float maxWidth, float maxHeight, float width, float height) {
		Rect newRect = new Rect(0, 0, 0, 0);
		
		float ratio = (maxHeight / height);
		newRect.width = (width * ratio);
		newRect.height = (height * ratio);
		
		if (newRect.width <= maxWidth) {
			return newRect;
		} else {
			ratio = (maxWidth / width);
			newRect.width = (width * ratio);
			newRect.height = (height * ratio);
		}
		
		return newRect;
	}
	
}
