/*
 * Holds the spacing, padding, text, image, transition and margin-sprite settings for one named
 * style of content block, starting from the field initialisers. loadPresetWithKey fills these from
 * BBConfigManager. For each setting it looks up "<presetKey> <item>" and falls back to "default
 * <item>", so a preset names only what differs. presetWithPreset copies every field into a new
 * instance. The static split helpers turn separated config strings into number lists and vectors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BBContentBlockPreset
{
	public string presetName = "default";

	public bool isPrefab = false;
	public string prefabName = string.Empty;
	
	/// <summary>
	/// Portrait and landscape spacing is loaded from a top, right, bottom, left list, and only a
	/// list of exactly four values replaces these fields.
	/// </summary>
	public float blockTopSpacingPortrait;
	public float blockBottomSpacingPortrait;
	public float blockLeftSpacingPortrait = 0.5f;
	public float blockRightSpacingPortrait = 0.5f;
	
	public float blockTopSpacingLandscape;
	public float blockBottomSpacingLandscape;
	public float blockLeftSpacingLandscape = 0.5f;
	public float blockRightSpacingLandscape = 0.5f;
	
	/// <summary>
	/// Block, image and text paddings follow the same four-value rule but are parsed as integers.
	/// </summary>
	public float blockTopPadding = 5;
	public float blockBottomPadding = 5;
	public float blockLeftPadding = 5;
	public float blockRightPadding = 5;
	
	public float imageTopPadding = 5;
	public float imageBottomPadding = 5;
	public float imageLeftPadding = 5;
	public float imageRightPadding = 5;
	
	public float maxImageHeight = 0.6f;
	public float maxImagePixelHeight;

	public Color imageColor = Color.white;
	public Color imageOffColor = Color.white;
	public float imageScale = 0.5f;
	public string imageSpriteKey;
	public bool imageIsSliced;
	public bool hasImage = false;
	
	public float textTopPadding = 5;
	public float textBottomPadding = 5;
	public float textLeftPadding = 5;
	public float textRightPadding = 5;
	
	public string textFont;
	public Color textColor;
	public BBTextAlignment textAlignment = BBTextAlignment.LEFT;
	public BBTransitionType moveInTransitionType = BBTransitionType.fromBottom;
	public BBTransitionType moveOutTransitionType;
	
	public BBTransitionStyle transitionStyle;
	public float easeIn = 0.5f;
	public float easeOut = 0.5f;
	public float duration = 2.0f;
	
	public bool showLeftSprite;
	public bool showRightSprite;
	public string rightSpriteKey;
	public string leftSpriteKey;
	
	/// <summary>
	/// Copies field by field. Colors and enums are value types and strings are immutable, so the
	/// copy shares nothing that can change. A field added to the class must be copied here too, or
	/// copies keep its initialiser.
	/// </summary>
	public static BBContentBlockPreset presetWithPreset (BBContentBlockPreset source)
	{
		BBContentBlockPreset newPreset = new BBContentBlockPreset ();
		newPreset.presetName = source.presetName;

		newPreset.isPrefab = source.isPrefab;
		newPreset.prefabName = source.prefabName;
		
		newPreset.blockTopSpacingPortrait = source.blockTopSpacingPortrait;
		newPreset.blockBottomSpacingPortrait = source.blockBottomSpacingPortrait;
		newPreset.blockLeftSpacingPortrait = source.blockLeftSpacingPortrait;
		newPreset.blockRightSpacingPortrait = source.blockRightSpacingPortrait;
		
		newPreset.blockTopSpacingLandscape = source.blockTopSpacingLandscape;
		newPreset.blockBottomSpacingLandscape = source.blockBottomSpacingLandscape;
		newPreset.blockLeftSpacingLandscape = source.blockLeftSpacingLandscape;
		newPreset.blockRightSpacingLandscape = source.blockRightSpacingLandscape;
		
		newPreset.blockTopPadding = source.blockTopPadding;
		newPreset.blockBottomPadding = source.blockBottomPadding;
		newPreset.blockLeftPadding = source.blockLeftPadding;
		newPreset.blockRightPadding = source.blockRightPadding;
		
		newPreset.imageTopPadding = source.imageTopPadding;
		newPreset.imageBottomPadding = source.imageBottomPadding;
		newPreset.imageLeftPadding = source.imageLeftPadding;
		newPreset.imageRightPadding = source.imageRightPadding;
		
		newPreset.maxImageHeight = source.maxImageHeight;
		newPreset.maxImagePixelHeight = source.maxImagePixelHeight;
		newPreset.imageScale = source.imageScale;
		
		newPreset.imageColor = source.imageColor;
		newPreset.imageOffColor = source.imageOffColor;
		newPreset.imageSpriteKey = source.imageSpriteKey;
		newPreset.imageIsSliced = source.imageIsSliced;
		newPreset.hasImage = source.hasImage;
		
		newPreset.textTopPadding = source.textTopPadding;
		newPreset.textBottomPadding = source.textBottomPadding;
		newPreset.textLeftPadding = source.textLeftPadding;
		newPreset.textRightPadding = source.textRightPadding;
		
		newPreset.textFont = source.textFont;
		newPreset.textColor = source.textColor;
		
		newPreset.textAlignment = source.textAlignment;
		
		newPreset.moveInTransitionType = source.moveInTransitionType;
		newPreset.moveOutTransitionType = source.moveOutTransitionType;
		
		newPreset.transitionStyle = source.transitionStyle;
		newPreset.easeIn = source.easeIn;
		newPreset.easeOut = source.easeOut;
		newPreset.duration = source.duration;
		
		newPreset.imageScale = source.imageScale;
		
		newPreset.showLeftSprite = source.showLeftSprite;
		newPreset.showRightSprite = source.showRightSprite;
		newPreset.rightSpriteKey = source.rightSpriteKey;
		newPreset.leftSpriteKey = source.leftSpriteKey;
		
		return newPreset;
	}
	
	/// <summary>
	/// For example, with presetKey "quote" and item "block text font" it tries "quote block text
	/// font", then "default block text font". Null from both is returned as is.
	/// </summary>
	public string stringForKey (string presetKey, string presetItem)
	{
		string firstTry = BBConfigManager.instance.stringForKey (presetKey + " " + presetItem);
		if (firstTry != null) {
			return firstTry;
		}
		return BBConfigManager.instance.stringForKey ("default " + presetItem);
	}

	/// <summary>
	/// The string lookup only tests whether the preset key exists, because the float result alone
	/// cannot show that a key is missing.
	/// </summary>
	public float floatForKey (string presetKey, string presetItem)
	{
		string firstTry = BBConfigManager.instance.stringForKey (presetKey + " " + presetItem);
		if (firstTry != null) {
			return BBConfigManager.instance.floatForKey (presetKey + " " + presetItem);
		}
		return BBConfigManager.instance.floatForKey ("default " + presetItem);
	}
	
	/// <summary>
	/// Uses the same presence test as floatForKey before reading the bool from the preset or
	/// default key.
	/// </summary>
	public bool boolForKey (string presetKey, string presetItem)
	{
		string firstTry = BBConfigManager.instance.stringForKey (presetKey + " " + presetItem);
		if (firstTry != null) {
			return BBConfigManager.instance.boolForKey (presetKey + " " + presetItem);
		}
		return BBConfigManager.instance.boolForKey ("default " + presetItem);
	}

	public void loadPresetWithKey (string presetKey)
	{
		this.presetName = presetKey;

		
		
		// Int parsing accepts "2.0" as 2 but drops "2.5", which leaves fewer than four values. The
		// old padding is then kept.
		List<int> blockPadding = splitInts (stringForKey (presetKey, "block padding"));
		List<int> blockTextPadding = splitInts (stringForKey (presetKey, "block text padding"));
		
		List<float> blockSpacingPortrait = splitFloats (stringForKey (presetKey, "block spacing portrait"));
		List<float> blockSpacingLandscape = splitFloats (stringForKey (presetKey, "block spacing landscape"));
		
		// Values are in top, right, bottom, left order. Any other count leaves the previous
		// values; for example, "10,0,10" changes nothing.
		if (blockSpacingPortrait.Count == 4) {
			blockTopSpacingPortrait = blockSpacingPortrait [0];
			blockRightSpacingPortrait = blockSpacingPortrait [1];
			blockBottomSpacingPortrait = blockSpacingPortrait [2];
			blockLeftSpacingPortrait = blockSpacingPortrait [3];
		}
		
		if (blockSpacingLandscape.Count == 4) {
			blockTopSpacingLandscape = blockSpacingLandscape [0];
			blockRightSpacingLandscape = blockSpacingLandscape [1];
			blockBottomSpacingLandscape = blockSpacingLandscape [2];
			blockLeftSpacingLandscape = blockSpacingLandscape [3];
		}
		
		if (blockPadding.Count == 4) {
			blockTopPadding = blockPadding [0];
			blockRightPadding = blockPadding [1];
			blockBottomPadding = blockPadding [2];
			blockLeftPadding = blockPadding [3];
		}

		if (blockTextPadding.Count == 4) {
			textTopPadding = blockTextPadding [0];
			textRightPadding = blockTextPadding [1];
			textBottomPadding = blockTextPadding [2];
			textLeftPadding = blockTextPadding [3];
		}
		
		textColor = BBConfigManager.colorWithString (stringForKey (presetKey, "block text color"));
		
		string textAlignmentString = stringForKey (presetKey, "block text alignment");
		this.textAlignment = BBSystemHelper.textAlignmentWithString (textAlignmentString);
		
		this.textFont = stringForKey (presetKey, "block text font");

		string transitionName;
		transitionName = stringForKey (presetKey, "block transition style");
		this.transitionStyle = BBAnimationHelper.transitionStyleWithString (transitionName);
		
		transitionName = stringForKey (presetKey, "block move in transition");
		this.moveInTransitionType = BBAnimationHelper.transitionTypeWithString (transitionName);
		transitionName = stringForKey (presetKey, "block move out transition");
		this.moveOutTransitionType = BBAnimationHelper.transitionTypeWithString (transitionName);
		
		this.easeIn = floatForKey (presetKey, "block ease in");
		this.easeOut = floatForKey (presetKey, "block ease out");
		this.duration = floatForKey (presetKey, "block duration");
		
		this.rightSpriteKey = stringForKey (presetKey, "block right sprite key");
		this.leftSpriteKey = stringForKey (presetKey, "block left sprite key");
		this.showLeftSprite = boolForKey (presetKey, "block show left margin sprite");
		this.showRightSprite = boolForKey (presetKey, "block show right margin sprite");
		
		this.isPrefab = boolForKey (presetKey, "block is prefab");
		this.prefabName = stringForKey (presetKey, "block prefab name");
		

		this.hasImage = boolForKey (presetKey, "block has image");
		// Without an image the image fields keep whatever they held before, from the initialisers
		// or an earlier load into this instance.
		if (!hasImage) {
			return;
		}
		
		
		this.maxImageHeight = floatForKey (presetKey, "block image max height");
		this.maxImagePixelHeight = floatForKey (presetKey, "block image max pixel height");
		this.imageIsSliced = boolForKey (presetKey, "block image is sliced");
		this.imageSpriteKey = stringForKey (presetKey, "block image sprite");

		// Image padding is read only for image presets and follows the same exactly-four rule.
		List<int> blockImagePadding = splitInts (stringForKey (presetKey, "block image padding"));
		if (blockImagePadding.Count == 4) {
			imageTopPadding = blockImagePadding [0];
			imageRightPadding = blockImagePadding [1];
			imageBottomPadding = blockImagePadding [2];
			imageLeftPadding = blockImagePadding [3];
		}
		
		this.imageColor = BBConfigManager.colorWithString (stringForKey (presetKey, "block image color"));
		this.imageOffColor = BBConfigManager.colorWithString (stringForKey (presetKey, "block image off color"));

		this.imageScale = floatForKey (presetKey, "block image scale");
	}
	
	public static List<int> splitInts (string raw)
	{
		return splitInts (raw, ",");
	}
	
	/// <summary>
	/// Splits on the first character of seperator only. Pieces that fail to parse are skipped
	/// rather than zero-filled, which shifts later values; for example, "5,x,5,5" yields three
	/// ints. Null yields an empty list.
	/// </summary>
	public static List<int> splitInts (string raw, string seperator)
	{
		List<int> returnArray = new List<int> ();
		if (raw == null) {
			return returnArray;
		}
		string[] textValues = raw.Split (seperator [0]);
		for (int i=0; i<textValues.Length; i++) {
			int currentValue = 0;
			// InvariantCulture fixes the number format regardless of device locale, and
			// NumberStyles.Any allows surrounding spaces such as those after ", ".
			if (System.Int32.TryParse (textValues [i], NumberStyles.Any, CultureInfo.InvariantCulture, out currentValue)) {
				returnArray.Add (currentValue);
			}
		}
		return returnArray;
	}
	
	public static List<float> splitFloats (string raw)
	{
		return splitFloats (raw, ",");
	}
	
	/// <summary>
	/// Follows the same rules as splitInts: only the first separator character counts, bad pieces
	/// are dropped, and null gives an empty list.
	/// </summary>
	public static List<float> splitFloats (string raw, string seperator)
	{
		List<float> returnArray = new List<float> ();
		if (raw == null) {
			return returnArray;
		}
		string[] textValues = raw.Split (seperator [0]);
		for (int i=0; i<textValues.Length; i++) {
			float currentValue = 0;
			if (System.Single.TryParse (textValues [i], NumberStyles.Any, CultureInfo.InvariantCulture, out currentValue)) {
				returnArray.Add (currentValue);
			}
		}
		return returnArray;
	}

	/// <summary>
	/// Fills x, y and z from the first up to three parsed values, leaving missing ones at 0 and
	/// ignoring extras; for example, "1;2" with ";" gives (1, 2, 0).
	/// </summary>
	public static Vector3 vector3FromFloats (string raw, string seperator)
	{
		Vector3 theVector = Vector3.zero;
		
		List<float> floatList = splitFloats (raw, seperator);
		if (floatList.Count > 0) {
			theVector.x = floatList [0];
		}
		
		if (floatList.Count > 1) {
			theVector.y = floatList [1];
		}
		
		if (floatList.Count > 2) {
			theVector.z = floatList [2];
		}

		return theVector;
	}
}
