/*
 * Draws a decorative block on the scrolling back layer, sized from config values with a random
 * width reduction and a random horizontal offset inside the column. A "backLayer" action sets
 * itemType. "clearSpace" and "negativeSpace" hide the visuals and report +100 or -100 height; any
 * other type is measured from its widget bounds.
 */
using UnityEngine;
using System;

public class BBBackLayerImage : BBBelreLinPrefab
{
	public UIWidget sprite;
	public GameObject quad;
	public float sizeVariance;
	public float variantWidth;
	public Color imageColor = Color.white;
	public float maxHeight = 0.3f;
	public string itemType = "random";
	
	public override BBMMPrefabLayer mmLayer() {
		return BBMMPrefabLayer.scrollBack;
	}
	
	public override float blockHeight() {
		if(itemType == "clearSpace") {
			return 100.0f;
		}
		if(itemType == "negativeSpace") {
			return -100.0f;
		}
		return NGUIMath.CalculateRelativeWidgetBounds(transform).size.y;
	}
	
	public override void resetOrientationValues() {
		if(itemType == "clearSpace") {
			quad.SetActive(false);
			sprite.gameObject.SetActive(false);
			return;
		}
		if(itemType == "negativeSpace") {
			quad.SetActive(false);
			sprite.gameObject.SetActive(false);
			return;
		}
		base.resetOrientationValues();
		// Screen height is converted to local units and multiplied by the configured fraction; a
		// 1536 screen at resolution scale 2 with maxHeight 0.3 gives 230.4.
		maxHeight = BBConfigManager.instance.floatForKey(configKeyForPreset("image max height"));
		float height = Screen.height;
		Vector3 resolutionScale = ResolutionAdjustment.resolutionScale(transform);
		height = height / resolutionScale.y;
		height *= maxHeight;
		
		imageColor = BBConfigManager.instance.colorForKey(configKeyForPreset("image color"));
		sizeVariance = BBConfigManager.instance.floatForKey(configKeyForPreset("width variance"));
		// Width shrinks by a random amount up to sizeVariance × columnWidth; variance 0.2, column
		// 1000 and a random 0.5 give width 900.
		float widthFactor = UnityEngine.Random.value * sizeVariance * columnWidth;
		variantWidth = columnWidth - widthFactor;
		sprite.gameObject.transform.localScale = new Vector3(variantWidth, height, 1.0f);
		if(quad != null) {
			Vector3 size = sprite.gameObject.transform.localScale;
			// The quad is 2 units smaller on each axis than the sprite, sits half the sprite's
			// height lower and is offset 50 in z.
			size.x -= 2.0f;
			size.y -= 2.0f;
			quad.gameObject.transform.localScale = size;
			Vector3 pos = sprite.gameObject.transform.localPosition;
			quad.gameObject.transform.localPosition = new Vector3(pos.x, pos.y - sprite.gameObject.transform.localScale.y / 2.0f , pos.z + 50.0f);
		}
		sprite.color = imageColor;

		float diff = columnWidth - variantWidth;
		// The random shift stays within half the unused width on each side, so a 900-wide sprite
		// in a 1000 column moves between -50 and 50.
		shiftContent(UnityEngine.Random.Range(0-diff/2.0f, diff/2.0f), 0);
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		if(action != "backLayer") {
			return false;
		}
		// A non-string value makes itemType null, which then takes the measured-height path.
		itemType = chunk["value"] as string;
		name = name + " backlayer " + itemType;
		return true;
	}
}
