/*
 * Lays out a text block that draws its first character as a large sprite named after that
 * character in uppercase, with the rest of the text in the wrapped label. resetOrientationValues
 * narrows the text by blankSpacePercent of the column, wraps and positions the label, shifts the
 * block and sizes the background through updateSprite. It then places the big letter above the
 * label and shrinks it until it fits. Both the layout height and the background height are floored
 * at minBackingHeight.
 */
using UnityEngine;

public class BBTextBlockBigFirst: BBBelreLinPrefab {
    protected BBTextBuilder rawContent = new BBTextBuilder(); 

	public BBTextMeshWordWrap label;
    public UISprite bigFirst;
	public UIWidget sprite;
    public GameObject quad;
	public float minBackingHeight;

	public Color imageColor = Color.white;
	public BBTextAlignment textAlignment;
	public float sizeVariance;
	public float variantWidth;
	/// <summary>
	/// Fraction of the column left blank: with width 600 and 0.28 the text gets 432, and
	/// blockXOffset shifts the block right by 168×0.28 = 47.04.
	/// </summary>
	public float blankSpacePercent = 0.28f;
	public bool forceCaps;
    /// <summary>
    /// Distance added to the label's y to place the big letter.
    /// </summary>
    public float vertOffset = 20;
    public float bigFirstScale = 0.8f;
    public float bigFirstMaxHeight = 96;

	public bool forceVerticalCenter = true;
    private BBMMPrefabLayer displayLayer;
    bool overrideQuadColors = false;

	/// <summary>
	/// Wrapped height plus padding, never less than minBackingHeight.
	/// </summary>
	public override float blockHeight () {
        if(label.wrapHeight + padding.top + padding.bottom < minBackingHeight) {
            return minBackingHeight;
        }
		return label.wrapHeight + padding.top +padding.bottom;
	}

	public Vector3 backgroundSpriteScale() {
		Vector3 scale = Vector3.one;
		scale.x = label.wrapWidth + padding.left + padding.right;
		scale.y = label.wrapHeight + padding.top +padding.bottom;
        if(scale.y < minBackingHeight){
            scale.y = minBackingHeight;
        }
		return scale;
	}

	public virtual void getConfigs() {
		string alignString = BBConfigManager.instance.stringForKey(configKeyForPreset("text alignment"));
		textAlignment = BBSystemHelper.textAlignmentWithString(alignString);
		padding = BBConfigManager.instance.paddingForKey(configKeyForPreset("text padding"));
		imageColor = BBConfigManager.instance.colorForKey(configKeyForPreset("image color"));
        sizeVariance = BBConfigManager.instance.floatForKey(configKeyForPreset("width variance"));
    }

    public void setAlignment () {
    
		if(textAlignment == BBTextAlignment.JUSTIFY || textAlignment == BBTextAlignment.CENTER){
            label.theMesh.alignment = TextAlignment.Center;
			label.theMesh.anchor = TextAnchor.UpperCenter;
		} else if (textAlignment == BBTextAlignment.LEFT) {
			label.theMesh.alignment = TextAlignment.Left;
			label.theMesh.anchor = TextAnchor.UpperLeft;
		} else if (textAlignment == BBTextAlignment.RIGHT) {
			label.theMesh.alignment = TextAlignment.Right;
			label.theMesh.anchor = TextAnchor.UpperRight;
		}
	}

	/// <summary>
	/// Works like the plain text block's update, but the quad is sized from the narrower text scale
	/// while the sprite is then widened to the full column and moved to x 0; no embellishment is
	/// placed.
	/// </summary>
	public virtual void updateSprite () {


        Vector3 scale = backgroundSpriteScale();
        Vector3 pos = Vector3.zero;
		if (sprite != null) {
            sprite.gameObject.transform.localScale = scale;
            sprite.color = imageColor;
			pos = sprite.gameObject.transform.localPosition;
        }

		if (quad != null) {
            
            Vector3 quadScale = scale;
            quadScale.x -= 2;
            quadScale.y -= 2;
            quad.gameObject.transform.localScale = quadScale;

            Vector3 quadPos = pos;
            quad.gameObject.transform.localPosition = new Vector3(quadPos.x, quadPos.y-(scale.y/2), quad.gameObject.transform.localPosition.z);
           
            BBGradientQuad gradientQuad = quad.GetComponent<BBGradientQuad>();
            if(!overrideQuadColors && gradientQuad != null){
                gradientQuad.colorA = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient A"));
                gradientQuad.colorB = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient B"));
                gradientQuad.colorC = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient C"));
                gradientQuad.colorD = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient D"));
            }
            if(gradientQuad != null) gradientQuad.updateColors();
        }
        
        Vector3 newSpritePos = sprite.gameObject.transform.localPosition;
		newSpritePos.x = 0;
        Vector3 newSpriteScale = sprite.gameObject.transform.localScale;
        newSpriteScale.x = columnWidth;
		sprite.gameObject.transform.localScale = newSpriteScale;
		sprite.gameObject.transform.localPosition = newSpritePos;
	}

	public override void resetOrientationValues () {
		base.resetOrientationValues();
		getConfigs();

		Vector3 pos = sprite.gameObject.transform.localPosition;
		pos.x = 0;
		sprite.gameObject.transform.localPosition = pos;

		// Unlike the plain text block, the blank share here is fixed and ignores pagePosition.
		float space = columnWidth * blankSpacePercent;

		variantWidth = columnWidth - space;

		setAlignment();
        // The first character becomes the sprite name, uppercased whatever forceCaps says, and
        // only the remainder is wrapped in the label.
        string rest = rawContent.stringValue().Substring(1);
        string first = rawContent.stringValue().Substring(0,1);
        label.wrapWidth = variantWidth - padding.left - padding.right;
		if(forceCaps || BBConfigManager.instance.boolForKey("text block force caps")) {
            label.setContent(rest.ToUpper());
        }else{
            label.setContent(rest);
		}

        bigFirst.spriteName = first.ToUpper();

		rawContent.recordWordCount();

		float xOffset = variantWidth /2 - label.wrapWidth/2 -padding.left;
		if(textAlignment == BBTextAlignment.RIGHT){
			xOffset = variantWidth /2 - padding.right;
		}
		if(textAlignment == BBTextAlignment.LEFT){
			xOffset = (variantWidth /2 - padding.left) * -1;
		}
		label.gameObject.transform.localPosition = new Vector3(xOffset,- padding.top, 0f);

		shiftContent (blockXOffset(), 0f);
		updateSprite ();

		if (forceVerticalCenter) {
			Vector3 quadPos = quad.transform.localPosition;
			Vector3 labelPos = label.gameObject.transform.localPosition;
			float pointsize = BBFontController.pointSize(label.theMesh.characterSize);
			float offset = pointsize * BBFontController.instance.baselineOffset;
			float height = label.meshHeight();
			labelPos.y = quadPos.y + (height / 2) + offset;
			label.gameObject.transform.localPosition = labelPos;
		}

        //top
        Vector3 existingPos = label.gameObject.transform.localPosition;
        // The letter sits vertOffset above the label's final position, so it follows the vertical
        // centring done just before.
        existingPos.y += vertOffset;
        bigFirst.gameObject.transform.localPosition = existingPos;

        //scale
        float letterScale = 1;
        bigFirst.MakePixelPerfect(letterScale);
        // Target height is the background's y scale times bigFirstScale, capped at
        // bigFirstMaxHeight: with the defaults, 100 gives 80 and 150 gives 120, capped to 96. The
        // loop lowers the pixel-perfect factor in steps of 0.1 until the letter is no taller than
        // the target.
        float targetSize = sprite.gameObject.transform.localScale.y * bigFirstScale;
        if(targetSize > bigFirstMaxHeight){
            targetSize = bigFirstMaxHeight;
        }
        while(bigFirst.gameObject.transform.localScale.y > targetSize){
            letterScale -= 0.1f;
            bigFirst.MakePixelPerfect(letterScale);
        }
	}

	/// <summary>
	/// Shifts the block right by blankSpacePercent of the unused width, whatever the pagePosition.
	/// </summary>
	public virtual float blockXOffset() {
		float column = columnWidth - variantWidth;
		return column * blankSpacePercent;
	}

    /// <summary>
    /// Same order of dispatch as the plain text block but without the font and noborder actions;
    /// fontColor here only recolours the mesh.
    /// </summary>
    public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk){
        if(action == "columnCategory")
        {
            string s = chunk["value"] as string;
			if(s == "full") columnCategory = BBMMPrefabColumnCategory.full;
			if(s == "image") columnCategory = BBMMPrefabColumnCategory.image;
			if(s == "text") columnCategory = BBMMPrefabColumnCategory.text;
			if(s == "inner") columnCategory = BBMMPrefabColumnCategory.inner;
            return true;
        }    
        if(action == "gradientUpper" || action == "gu")
        {
            BBGradientQuad gradientQuad = quad.GetComponent<BBGradientQuad>();
            if(gradientQuad != null){
                gradientQuad.colorC = BBConfigManager.colorWithString(chunk["value"] as string);
                gradientQuad.colorD = BBConfigManager.colorWithString(chunk["value"] as string);
                overrideQuadColors = true;
            }
            return true;
        }
        if(action == "gradientLower" || action == "gl")
        {
            BBGradientQuad gradientQuad = quad.GetComponent<BBGradientQuad>();
            if(gradientQuad != null){
                gradientQuad.colorA = BBConfigManager.colorWithString(chunk["value"] as string);
                gradientQuad.colorB = BBConfigManager.colorWithString(chunk["value"] as string);
                overrideQuadColors = true;    
            }
            return true;
        }
        if(action == "fontColor")
        {
            label.theMesh.color = BBConfigManager.colorWithString(chunk["value"] as string);
            return true;
        }

		// A text tag refreshes the label, word count and background at once.
		if(rawContent.handleTag(action, chunk)){
			updateLabelContent();
			rawContent.recordWordCount();
			updateSprite();
			return true;
		}

		if(action == "forceRight") return true;

		if(base.performActionOnPrefabWithChunk(action, chunk)) return true;
		return false;
	}
	public override BBMMPrefabLayer mmLayer () {
		return displayLayer;
	}

    public void updateLabelContent () {
        if(forceCaps || BBConfigManager.instance.boolForKey("text block force caps")) {
            label.setContent(rawContent.stringValue().ToUpper());
        }else{
            label.setContent(rawContent.stringValue());
        }
    }

}
