/*
 * Lays out one speech bubble in a page column. Tag actions from the text stream fill a text
 * builder and switch the bubble style. resetOrientationValues then sizes the bubble to the wrapped
 * label, places text, background and gradient quad for the player or non-player side, and moves
 * the block down by blockHeight. Style tags must arrive before resetOrientationValues, because it
 * reads the offsets they add up. A run of speech blocks is found through the master layout: each
 * block sits 100 more units negative in z than the one above and reports a shorter height.
 */
using UnityEngine;

public class BBSpeechBlock : BBBelreLinPrefab {

    public BBTextMeshWordWrap label;
    public UISprite bubbleSprite;
    public UISprite headSprite;
	public GameObject extraThinkyBit;
    /// <summary>
    /// Extra height added to the bubble after the minimum-height clamp; each shouty, radio or
    /// thinky tag adds twice abnormalBubbleYOffset (-20 with the default -10).
    /// </summary>
    private float bubbleSizeOffset = 0;
    /// <summary>
    /// Vertical nudge of the label relative to the bubble position, grown by abnormalTextYOffset
    /// for each style tag.
    /// </summary>
    private float textYOffset = 0;
    public string normalSpeechSpriteName = "speechBubbleLessRound";
    public string shoutySpriteName = "speechBubbleShouty";
    public string radioSpriteName = "speechBubbleRadio";
    public string thinkySpriteName = "speechBubbleThinky";
    public float abnormalBubbleYOffset = -10;
    public float abnormalTextYOffset = 5;

    /// <summary>
    /// Floor for the bubble's y scale before bubbleSizeOffset is added; every style tag adds twice
    /// abnormalBubbleYOffset to it, so repeated tags keep stacking.
    /// </summary>
    public float minBubbleHeight = 120;
    public float bubbleBottomEdge = 46;
    public float spriteWidth = 192f;

    public GameObject playerHead;

	public GameObject backgroundImage;
	public float zShiftForOverlap = 0;
	/// <summary>
	/// z offset already applied to the child transforms, so resetOrientationValues moves them only
	/// by the difference and a repeated layout doesn't push them further each time.
	/// </summary>
	private float appliedZShift = 0;
    private string rightSpriteKey;
	public bool isPlayer = false;

    /// <summary>
    /// Collects text from tag actions; updateLabelContent rebuilds the label from the whole of it
    /// each time.
    /// </summary>
    private BBTextBuilder rawContent = new BBTextBuilder(); 
    public float speechBubbleHeightOffset = 0;

	/// <summary>
	/// Takes the larger of 180 and the bubble's y scale plus bubbleBottomEdge, then trims it:
	/// heights up to 190 become 155 under another speech block or 165 otherwise, taller ones lose
	/// 30 or 20. Example: scale 200 gives 246, returned as 216 under a speech block and 226
	/// otherwise; scale 100 gives 180, returned as 155 or 165.
	/// </summary>
	public override float blockHeight(){
        float height = 180;

	    float bubbleSpriteHeight = bubbleSprite.transform.localScale.y + bubbleBottomEdge;
	    if(bubbleSpriteHeight > height){
	       height = bubbleSpriteHeight;
	    }

	    if(blockAboveIsSpeechBlock()){
	        if(height <= 190) return 155f;
	        return height - 30;
	    } else {
	        if(height <= 190) return 165f;
	        return height - 20;
	    }
	}

	/// <summary>
	/// Asks the master layout for the area above this block's content area and compares block type
	/// strings; the answer is cached on the first call and never recomputed, so it reflects the
	/// layout at that moment.
	/// </summary>
	public bool blockAboveIsSpeechBlock(){
        if(BlockAboveCached)
            return BlockAboveIsSpeech;
        BlockAboveCached = true;

	    BBContentArea mySelf = parentContentArea();
	    BBContentArea above = BBMasterLayout.instance.blockAbove(mySelf);
	    if(above != null
	       && above.mmPrefabObject.blocktype() == blocktype() ){
            BlockAboveIsSpeech = true;
	        return true;
	    }
        BlockAboveIsSpeech = false;
	    return false;
	}
    bool BlockAboveCached = false;
    bool BlockAboveIsSpeech = false;

    public override string blocktype () {
		return "BBSpeechBlock";
	}

    public float spriteHeadScaleFactor = .75f;
    public float textOffsetFactor = .15f;
    public float moodPunchupFactor = .35f;
    public bool handlesMood = true;
   
    public BBGradientQuad quad;
    public UIWidget outlineSprite;
	public bool forceCaps;
	public bool incognito = false;

    /// <summary>
    /// Uses gradient A of the configured mood for the player and gradient D for others, with keys
    /// built as the mood string followed by the suffix. Each RGB channel is raised by
    /// moodPunchupFactor with alpha untouched, then the quad is painted with the result.
    /// </summary>
    public void setMoodColor () {
        if(!handlesMood) return;
        string mood = BBConfigManager.instance.stringForKey("mood");
        string moodGradientChannelA = mood + " mood gradient A";
        if(!isPlayer){
            moodGradientChannelA = mood + " mood gradient D";
        }

        Color c = BBConfigManager.instance.colorForKey(moodGradientChannelA);
        c.r = c.r + moodPunchupFactor;
        c.g = c.g + moodPunchupFactor;
        c.b = c.b + moodPunchupFactor;
        quad.setSolidColor(c);
	}

    /// <summary>
    /// Text tags go to the builder first and refresh the label; the remaining actions switch the
    /// head sprite or bubble style. Anything unhandled returns false without consulting the base
    /// class.
    /// </summary>
    public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk){
        if(rawContent.handleTag(action, chunk)){
            updateLabelContent();
            return true;
        } 
        if(action == "rightSprite"){
            // Player bubbles keep their head, and the tag still counts as consumed.
            if(isPlayer) return true;
            rightSpriteKey = chunk["value"] as string;
            headSprite.spriteName = rightSpriteKey;
            headSprite.MakePixelPerfect(spriteHeadScaleFactor);
			// Choosing a head hides the thinky extra, so a thinky tag has to come after
			// rightSprite for that extra to stay visible.
			extraThinkyBit.SetActive(false);
            return true;
        }

		if(action == "incognito"){
			incognito = true;
			return true;
		}

		// Shouty subtracts abnormalBubbleYOffset from y where radio and thinky add it; all three
		// grow bubbleSizeOffset, textYOffset and minBubbleHeight by the same amounts.
		if(action == "shouty"){
			bubbleSprite.spriteName = shoutySpriteName;
			Vector3 shoutPos = bubbleSprite.transform.localPosition;
			shoutPos.y -= abnormalBubbleYOffset;
			bubbleSizeOffset += abnormalBubbleYOffset * 2;
			textYOffset += abnormalTextYOffset;
			bubbleSprite.transform.localPosition = shoutPos;
			minBubbleHeight += abnormalBubbleYOffset + abnormalBubbleYOffset;
            return true;     
        } 
        if(action == "radio"){
			bubbleSprite.spriteName = radioSpriteName;
			Vector3 radioPos = bubbleSprite.transform.localPosition;
			radioPos.y += abnormalBubbleYOffset;
			bubbleSizeOffset += abnormalBubbleYOffset * 2;
			textYOffset += abnormalTextYOffset;
			bubbleSprite.transform.localPosition = radioPos;
			minBubbleHeight += abnormalBubbleYOffset + abnormalBubbleYOffset;
			return true;
		}           
        if(action == "thinky"){
			bubbleSprite.spriteName = thinkySpriteName;
			Vector3 thinkyPos = bubbleSprite.transform.localPosition;
			thinkyPos.y += abnormalBubbleYOffset;
			bubbleSizeOffset += abnormalBubbleYOffset * 2;
			textYOffset += abnormalTextYOffset;
			bubbleSprite.transform.localPosition = thinkyPos;
			extraThinkyBit.SetActive(true);
			minBubbleHeight += abnormalBubbleYOffset + abnormalBubbleYOffset;
			return true;
		} 
		return false;
	}

    /// <summary>
    /// Uppercases the whole text when this block or the global config key forces caps.
    /// </summary>
    public void updateLabelContent () {
        if(forceCaps || BBConfigManager.instance.boolForKey("text block force caps")) {
            label.setContent(rawContent.stringValue().ToUpper());
        }else{
			label.setContent(rawContent.stringValue());
		}
	}

	/// <summary>
	/// Order matters. Padding and label content are set before the mesh height is read. The bubble
	/// is sized before the label is placed from its transform. blockHeight is taken last, from the
	/// final bubble scale.
	/// </summary>
	public override void resetOrientationValues () {
        base.resetOrientationValues();
		padding = BBConfigManager.instance.paddingForKey(configKeyForPreset("text padding"));
        updateLabelContent();

        float boundsWidth = widthForCatagory(BBMMPrefabColumnCategory.text);
		float imageColumnWidth = widthForCatagory(BBMMPrefabColumnCategory.image);

        // Bubble width is the image column minus half the head sprite's x scale.
        float textWidth = imageColumnWidth - headSprite.transform.localScale.x/2;
        Vector3 scale;

        scale = bubbleSprite.transform.localScale;
        // Example: mesh 60 plus padding 20+20 gives 100, clamped up to 120 with no style tag;
        // after one shouty tag the floor is 100 and the -20 offset leaves 80.
        scale.y = label.meshHeight() + padding.top + padding.bottom ;
        if(scale.y < minBubbleHeight){
            scale.y = minBubbleHeight;
        }

        scale.y += bubbleSizeOffset;
        scale.x = textWidth;
        bubbleSprite.transform.localScale = scale;

        Vector3 loc = bubbleSprite.transform.localPosition;
        // Puts the bubble's position half its height above bubbleBottomEdge and against the right
        // side of the image column for the player, the left side otherwise.
        loc.y = bubbleBottomEdge + scale.y/2;
        if(isPlayer){
            loc.x = imageColumnWidth/2 - scale.x/2;
        }else{
            loc.x = -imageColumnWidth/2 + scale.x/2;
        }
        bubbleSprite.transform.localPosition = loc;

        // The column width cancels out, leaving spriteWidth/8, which is 24 with the default 192;
        // the label moves right by it for the player and left otherwise.
        float xPosOffset = (imageColumnWidth / 2 - (imageColumnWidth - spriteWidth) / 2) /4;
        if(isPlayer){
            loc.x = loc.x + xPosOffset;
        }else{
            loc.x = loc.x - xPosOffset;
        }
        loc.y += textYOffset;
        label.gameObject.transform.localPosition = loc;

        bubbleSprite.color = BBConfigManager.instance.colorForKey(configKeyForPreset("image color"));
        
        Vector3 pos = backgroundImage.transform.localPosition;
        if(isPlayer){
            pos.x = - imageColumnWidth/2;
        }else{
            pos.x = imageColumnWidth/2;
        }
        backgroundImage.transform.localPosition = pos;

        // The outline width ends up as the average of the image and text column widths: 600 and
        // 400 give diff 100 and width 500, with the quad 2 units smaller on each axis.
        float diff = (imageColumnWidth - boundsWidth)/2;

        Vector3 outlineScale = outlineSprite.transform.localScale;
        outlineScale.x = imageColumnWidth - diff;
        outlineSprite.transform.localScale = outlineScale;

        quad.transform.localScale = new Vector3(outlineScale.x-2f,outlineScale.y-2f,outlineScale.z);

        Vector3 quadPos = quad.transform.localPosition;
        if(isPlayer){
            quadPos.x = outlineScale.x/2;
        }else{
            quadPos.x = -outlineScale.x/2;
        }
        quad.transform.localPosition = quadPos;

        setMoodColor();
        
        // The block above's current zShiftForOverlap minus 100 becomes this block's value, so a
        // run goes 0, -100, -200. appliedZShift makes the move relative: a second layout against
        // the same neighbour value shifts by 0.
        if(blockAboveIsSpeechBlock()){

            BBContentArea areaAbove = BBMasterLayout.instance.blockAbove(parentContentArea());
            BBSpeechBlock speechAbove = areaAbove.mmPrefabObject as BBSpeechBlock;
			zShiftForOverlap = speechAbove.zShiftForOverlap - 100;
			float zShift = zShiftForOverlap - appliedZShift;
			appliedZShift = zShiftForOverlap;
			Vector3 newPos = bubbleSprite.transform.localPosition;
			newPos.z = bubbleSprite.gameObject.transform.localPosition.z + zShift;
			bubbleSprite.transform.localPosition = newPos;
			newPos = headSprite.transform.localPosition;
			newPos.z = headSprite.transform.localPosition.z + zShift;
			headSprite.transform.localPosition = newPos;
			newPos = label.transform.localPosition;
			newPos.z = newPos.z + zShift;
			label.transform.localPosition = newPos;

			if(playerHead != null){
				newPos = playerHead.transform.localPosition;
				newPos.z = playerHead.transform.localPosition.z + zShift;
				playerHead.transform.localPosition = newPos;
			}
        }

        // setIncognitoFace is sent once an incognito tag has been seen, setNPCFace otherwise;
        // DontRequireReceiver lets the broadcast go through even if nothing under the head handles
        // it.
        if(playerHead != null){
            if(incognito){
                playerHead.BroadcastMessage("setIncognitoFace", SendMessageOptions.DontRequireReceiver);
            }else{
                playerHead.BroadcastMessage("setNPCFace", SendMessageOptions.DontRequireReceiver);
            }
        }
        // Moves the content down by the height just computed, which depends on the bubble scale
        // set above.
        shiftContent(0, - blockHeight());
    }

}
