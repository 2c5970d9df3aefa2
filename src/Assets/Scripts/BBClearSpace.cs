/*
 * Vertical spacer whose height is set by a "clearspace" action and reported as the block height.
 */
using UnityEngine;

public class BBClearSpace : BBBelreLinPrefab
{
	public float clearSpace = 100.0f;
	
	public override float blockHeight() {
		return clearSpace;
	}

	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		if(action != "clearspace") {
			return false;
		}
		if(chunk.ContainsKey("value")) {
			float height = BBSystemHelper.floatFromHashObject(chunk["value"]);
			// Values strictly between -1 and 1 are fractions of the effective screen height, so
			// 0.25 of 1024 gives 256; others are absolute units. A missing value keeps 100.
			if(height < 1 && height > -1) {
				clearSpace = ResolutionAdjustment.effectiveScreenHeight(transform) * height;
			} else {
				clearSpace = height;
			}
			
		}
		return true;
		
	}
}
