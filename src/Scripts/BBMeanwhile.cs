/*
 * Sizes a background sprite to the label plus padding and gives it imageColor. It sizes an
 * optional quad slightly smaller and sets its gradient colours from preset config keys. It then
 * shifts all content right by a tenth of the column width.
 */
using UnityEngine;

public class BBMeanwhile : BBTextBlock {

    public override void updateSprite(){
		Vector3 newSize = Vector3.one;
		newSize.x = label.meshWidth() + padding.left + padding.right;
		newSize.y = label.wrapHeight + padding.top + padding.bottom;
		
		sprite.gameObject.transform.localScale = newSize;
		sprite.color = imageColor;
		
		Vector3 localPos = label.transform.localPosition;
		// The sprite goes half the label's mesh width to the right of the label's x position, with
		// y set to zero.
		localPos.x += label.meshWidth() / 2f;
		localPos.y = 0f;
		sprite.transform.localPosition = localPos;
		
		if(quad != null){
			Vector3 quadSize = sprite.gameObject.transform.localScale;
			// The quad is two units smaller in each dimension, so a sprite scale of 200×60 gives a
			// quad of 198×58.
			quadSize.x -= 2f;
			quadSize.y -= 2f;
			
			quad.gameObject.transform.localScale = quadSize;
			Vector3 quadLocal = sprite.gameObject.transform.localPosition;
			// The quad sits half the sprite's height below the sprite's centre and keeps its own
			// z.
			quad.gameObject.transform.localPosition = new Vector3(quadLocal.x, 
				quadLocal.y - (sprite.gameObject.transform.localScale.y / 2f), 
				quad.gameObject.transform.localPosition.z);
			
			BBGradientQuad gq = quad.GetComponent<BBGradientQuad>();
			if(gq != null){
				gq.colorA = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient A"));
				gq.colorB = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient B"));
				gq.colorC = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient C"));
				gq.colorD = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient D"));
				gq.updateColors();
			}
		}
		// With a columnWidth of 550, the content moves right by 55.
		shiftContent(columnWidth * 0.1f, 0f);
	}
}
