/*
 * Lays out a wrapped text block with a background sprite, a gradient quad and an optional
 * embellishment inside a page column. resetOrientationValues reads presets from config, narrows
 * the block according to pagePosition, wraps the label to that width and positions it by
 * alignment. It then shifts the whole block sideways and sizes the background through
 * updateSprite. Text and style tags that arrive through performActionOnPrefabWithChunk refresh the
 * label and background in between. blockHeight and the background scale both come from the label's
 * wrapped height plus padding.
 */
using UnityEngine;

public class BBTextBlock: BBBelreLinPrefab {
    protected BBTextBuilder rawContent = new BBTextBuilder(); 

	public BBTextMeshWordWrap label;
	public UIWidget sprite;
	public UIWidget embellishment;
    public GameObject quad;

	public Color imageColor = Color.white;
	public BBTextAlignment textAlignment;
	public float sizeVariance;
	public float variantWidth;
	public bool forceCaps;

	public bool forceVerticalCenter = true;
	/// <summary>
	/// Shared by all instances, so two embellished blocks in a row pick different atlas sprites.
	/// </summary>
	public static int PREV_EMBELLISHMENT = -1;
	private BBMMPrefabLayer displayLayer;

    /// <summary>
    /// Set by gu/gl tags so that updateSprite keeps the tag colours instead of reloading the preset
    /// gradients.
    /// </summary>
    bool overrideQuadColors = false;


	public override float blockHeight () {
		return label.wrapHeight + padding.top +padding.bottom;
	}

	/// <summary>
	/// Background size is the wrapped label plus padding on each side: a 300x80 wrap with padding
	/// 10 all round gives 320x100.
	/// </summary>
	public Vector3 backgroundSpriteScale() {
		Vector3 scale = Vector3.one;
		scale.x = label.wrapWidth + padding.left + padding.right;
		scale.y = label.wrapHeight + padding.top +padding.bottom;
		return scale;
	}

	/// <summary>
	/// Called at the start of each layout, before the alignment, padding, colour and width variance
	/// it loads are used.
	/// </summary>
	public virtual void getConfigs() {
		string alignString = BBConfigManager.instance.stringForKey(configKeyForPreset("text alignment"));
		textAlignment = BBSystemHelper.textAlignmentWithString(alignString);
		padding = BBConfigManager.instance.paddingForKey(configKeyForPreset("text padding"));
		imageColor = BBConfigManager.instance.colorForKey(configKeyForPreset("image color"));
        sizeVariance = BBConfigManager.instance.floatForKey(configKeyForPreset("width variance"));
    }

    public void setAlignment () {
    
		// Justify has no TextMesh equivalent and is shown centred; the anchor matches the
		// alignment so that the label's position is its top-left, top-centre or top-right point.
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
	/// Sizes the background sprite, then sets the quad 2 units smaller and half the background
	/// height below the sprite's position; without a sprite that position is the origin.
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
           
            // Preset gradients are reloaded on every call unless a gu/gl tag has set them;
            // updateColors runs either way.
            BBGradientQuad gradientQuad = quad.GetComponent<BBGradientQuad>();
            if(!overrideQuadColors && gradientQuad != null){
                gradientQuad.colorA = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient A"));
                gradientQuad.colorB = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient B"));
                gradientQuad.colorC = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient C"));
                gradientQuad.colorD = BBConfigManager.instance.colorForKey(configKeyForPreset("gradient D"));
            }
            if(gradientQuad != null) gradientQuad.updateColors();
        }

		updateEmbellishment();

	}

	/// <summary>
	/// Hides the embellishment, then shows it only when the background is taller than 160 and the
	/// block is at leftTwoThirds or rightTwoThirds. It goes past the quad's right edge in the first
	/// case and its left edge in the second, pivoted toward the quad.
	/// </summary>
	public virtual void updateEmbellishment () {

		Vector3 scale = backgroundSpriteScale();

		if(embellishment != null){
			embellishment.gameObject.SetActive(false);
		}

		if(embellishment != null && scale.y > 160){
			UISprite embellishSprite = embellishment.GetComponent<UISprite>();
			UIAtlas atlas = embellishSprite.atlas;
			// Random.Range with ints excludes the upper bound. A repeat of the previous index is
			// moved to the next one, wrapping to 0 past the end, so a one-sprite atlas still
			// reuses its sprite.
			int randomSprite = Random.Range(0,atlas.spriteList.Count);
			if(randomSprite == PREV_EMBELLISHMENT){
				randomSprite++;
				if(randomSprite >= atlas.spriteList.Count){
					randomSprite = 0;
				}
			}
			PREV_EMBELLISHMENT = randomSprite;
			embellishSprite.spriteName = atlas.spriteList[randomSprite].name;

			Vector3 basePosition = quad.gameObject.transform.localPosition;
			basePosition.z = 100;
			float offset = BBConfigManager.instance.floatForKey("embellishment offset");
	
			if(pagePosition == BBMMPrefabPosition.leftTwoThirds){
				embellishment.gameObject.SetActive(true);
				basePosition.x = basePosition.x + scale.x / 2 + offset;
				embellishment.gameObject.transform.localPosition = basePosition;
				embellishment.pivot = UIWidget.Pivot.Left;
				
			}else if (pagePosition == BBMMPrefabPosition.rightTwoThirds){
				embellishment.gameObject.SetActive(true);
				basePosition.x = basePosition.x - scale.x / 2 - offset;
				embellishment.gameObject.transform.localPosition = basePosition;
				embellishment.pivot = UIWidget.Pivot.Right;
			}
		}
	}

	/// <summary>
	/// Order matters: the wrap width must be set before updateLabelContent so the mesh wraps to it,
	/// and updateSprite must run before the vertical centring, which reads the quad's position.
	/// </summary>
	public override void resetOrientationValues () {
        base.resetOrientationValues();
		getConfigs();

		Vector3 pos = sprite.gameObject.transform.localPosition;
		pos.x = 0;
		sprite.gameObject.transform.localPosition = pos;

		float space = 0.0f;

		// space is the part of the column left empty. With columnWidth 600, halves leave 300,
		// thirds 396 (width 204) and two-thirds 198 (width 402). random leaves up to sizeVariance
		// of the column, and any other position keeps the full width.
		if(pagePosition == BBMMPrefabPosition.random) {
            space = Random.value * sizeVariance * columnWidth;
        }

        if(pagePosition == BBMMPrefabPosition.centerHalf
           || pagePosition == BBMMPrefabPosition.rightHalf 
           || pagePosition == BBMMPrefabPosition.leftHalf) {
             space = 0.5f * columnWidth;
        }
        
        if(pagePosition == BBMMPrefabPosition.centerThird
           || pagePosition == BBMMPrefabPosition.rightThird 
           || pagePosition == BBMMPrefabPosition.leftThird) {
            space = 0.66f * columnWidth;
        }
        
        if(pagePosition == BBMMPrefabPosition.centerTwoThirds
           || pagePosition == BBMMPrefabPosition.rightTwoThirds 
           || pagePosition == BBMMPrefabPosition.leftTwoThirds) {
            space = 0.33f * columnWidth;
        }

        variantWidth = columnWidth - space;

		setAlignment();
        label.wrapWidth = variantWidth - padding.left - padding.right;
        updateLabelContent();

		rawContent.recordWordCount();

		// Because wrapWidth is variantWidth minus both paddings, the centred offset reduces to
		// (right - left)/2, which is zero for equal padding; left and right alignments put the
		// anchor at the padded edge.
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

		// Places the label so its mesh height is centred on the quad's y, corrected by a baseline
		// offset proportional to the font's point size.
		if (forceVerticalCenter) {
			Vector3 quadPos = quad.transform.localPosition;
			Vector3 labelPos = label.gameObject.transform.localPosition;
			float pointsize = BBFontController.pointSize(label.theMesh.characterSize);
			float offset = pointsize * BBFontController.instance.baselineOffset;
			float height = label.meshHeight();
			labelPos.y = quadPos.y + (height / 2) + offset;
			label.gameObject.transform.localPosition = labelPos;
		}

	}

	/// <summary>
	/// Centre positions stay at 0, right ones move by half the unused space and left ones by minus
	/// half; any other position gets a random shift within that range. Example: a half-width block
	/// in a 600 column leaves 300, so ±150.
	/// </summary>
	public virtual float blockXOffset() {
		float column = columnWidth - variantWidth;

		if(pagePosition == BBMMPrefabPosition.centerHalf
		   ||pagePosition == BBMMPrefabPosition.centerThird
		   ||pagePosition == BBMMPrefabPosition.centerTwoThirds){
			return 0;
		}

		if(pagePosition == BBMMPrefabPosition.rightThird
		   ||pagePosition == BBMMPrefabPosition.rightHalf
		   ||pagePosition == BBMMPrefabPosition.rightTwoThirds){
			return column/2;
		}

		if(pagePosition == BBMMPrefabPosition.leftThird
		   ||pagePosition == BBMMPrefabPosition.leftHalf
		   ||pagePosition == BBMMPrefabPosition.leftTwoThirds){
			return -column/2;
		}

		return Random.Range(-column/2, column /2);
	}

    /// <summary>
    /// Explicit actions are matched first, then text tags, then forceRight, which is consumed with
    /// no effect, and finally the base class.
    /// </summary>
    public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk){
        if(action == "columnCategory")
        {
            string s = chunk["value"] as string;
			// An unknown category string leaves the category unchanged, but the action still
			// counts as handled.
			if(s == "full") columnCategory = BBMMPrefabColumnCategory.full;
			if(s == "image") columnCategory = BBMMPrefabColumnCategory.image;
			if(s == "text") columnCategory = BBMMPrefabColumnCategory.text;
			if(s == "inner") columnCategory = BBMMPrefabColumnCategory.inner;
            return true;
        }    
        // gu sets the C and D corners and gl sets A and B. Either one takes effect only when the
        // quad has a BBGradientQuad, and it then keeps updateSprite from restoring the preset
        // colours.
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
            updateLabelContent();
            return true;
        }
        if(action == "font"){
            label.setFont(BBFontController.instance.fontWithName(chunk["value"] as string));
            updateLabelContent();
            return true;
        }

		if(action == "noborder"){
			sprite.gameObject.SetActive(false);
			return true;
		}

		// A text tag refreshes the label, the word count and the background size together, so the
		// background matches the new text before the next full layout.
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

    public void updateLabelContent () {
        if(forceCaps || BBConfigManager.instance.boolForKey("text block force caps")) {
            label.setContent(rawContent.stringValue().ToUpper());
        }else{
            label.setContent(rawContent.stringValue());
        }
    }

	public override BBMMPrefabLayer mmLayer () {
		return displayLayer;
	}
}
