/*
 * Text block variant that recentres its label within the widget bounds and lifts the content by
 * 20% of their height; its layout height is 60% of those bounds, and the sprite only takes the
 * colour.
 */
using UnityEngine;

public class BBSplatBlock: BBTextBlock {      

	public override void updateSprite () {
		sprite.color = imageColor;
	}
	
	public override float blockHeight () {
        return (NGUIMath.CalculateRelativeWidgetBounds(transform).size.y * 0.6f);
    }
    
	public override void resetOrientationValues () {
		base.resetOrientationValues();
		getConfigs();

		label.theMesh.anchor = TextAnchor.MiddleCenter;
        
		Bounds pageContentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
		label.gameObject.transform.localPosition = new Vector3(0,-pageContentBounds.size.y/2,0);
		shiftContent(0,pageContentBounds.size.y * 0.2f);
		updateSprite();
	}
}
