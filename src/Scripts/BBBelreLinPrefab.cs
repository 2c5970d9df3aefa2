/*
 * Base component for blocks placed by the master layout. It keeps each block's layout state
 * (column width, padding, page position and column category) and the record the block was started
 * from. Widths are config fractions of an effective screen width, chosen by category and
 * orientation, and resetOrientationValues stores the result in columnWidth. prefabShouldStart
 * saves the record, takes its blockKey and passes its "type" to the virtual
 * performActionOnPrefabWithChunk. The inject methods add tags to the shared BBMasterLayout
 * instance in the order they are called.
 */
using UnityEngine;

/* 
 * very basic class that defines common properties and methods
 * a developer should be aware of when drawing prefabs in 
 * mercury chat (like height/width of these prefabs)
 */ 

[System.Serializable]
public class BBBlockPadding{
	/// <summary>
	/// Subclasses such as BBMeanwhile add left plus right to a width and top plus bottom to a
	/// height; every side starts at zero.
	/// </summary>
	public float top = 0f;
	public float right = 0f;
	public float bottom = 0f;
	public float left = 0f;
}

public class BBBelreLinPrefab : MonoBehaviour {
	/// <summary>
	/// The default of 550 is replaced when resetOrientationValues sets it to
	/// widthForCatagory(columnCategory).
	/// </summary>
	public float columnWidth = 550f;
	public BBBlockPadding padding = new BBBlockPadding();
	public string blockKey = "none";
	public string configPrefix = "default";
	public string hashtag = string.Empty;
	public BBHashTable linkRecord;
	/// <summary>
	/// The value none means unassigned, and resetOrientationValues then fills in the layout's
	/// default text position.
	/// </summary>
	public BBMMPrefabPosition pagePosition = BBMMPrefabPosition.none;
	public BBMMPrefabColumnCategory columnCategory = BBMMPrefabColumnCategory.text;
	
	/// <summary>
	/// When this is set, shiftContent moves only this object instead of each direct child.
	/// </summary>
	public GameObject subContainer;
	
	/// <summary>
	/// The base class returns zero, so here isOffscreen compares only the y position.
	/// </summary>
	public virtual float blockHeight(){ return 0f; }
	public bool isOffscreen(){
		// True when localPosition.y minus the height is at or above half the screen height. For
		// example, with Screen.height 1000, y 700 and height 150, 550 >= 500 gives true.
		if((transform.localPosition.y - blockHeight()) >= (Screen.height / 2f)){
			return true;
		}
		return false;
	}
	public BBContentArea parentContentArea(){
		// Returns null for a root object, and also when the parent has no BBContentArea.
		if(transform.parent == null){ 	return null; }
		return transform.parent.gameObject.GetComponent<BBContentArea>();
	}
	
	/// <summary>
	/// Reads the fraction under "column width &lt;category&gt; &lt;landscape|portrait&gt;" and
	/// multiplies it by effectiveScreenWidth. A fraction of 0.5 with a width of 1080 gives 540. Any
	/// other category falls through to 0.8 of the width.
	/// </summary>
	public float widthForCatagory(BBMMPrefabColumnCategory category){
		float fScreen = effectiveScreenWidth();
		if(ResolutionController.isLandscape()){
			if(category == BBMMPrefabColumnCategory.full){
				return BBConfigManager.instance.floatForKey("column width full landscape") * fScreen;
			} else if(category == BBMMPrefabColumnCategory.image){
				return BBConfigManager.instance.floatForKey("column width image landscape") * fScreen;
			} else if(category == BBMMPrefabColumnCategory.inner){
				return BBConfigManager.instance.floatForKey("column width inner landscape") * fScreen;
			} else if(category == BBMMPrefabColumnCategory.text){
				return BBConfigManager.instance.floatForKey("column width text landscape") * fScreen;
			}
		} else {
			if(category == BBMMPrefabColumnCategory.full){
				return BBConfigManager.instance.floatForKey("column width full portrait") * fScreen;
			} else if(category == BBMMPrefabColumnCategory.image){
				return BBConfigManager.instance.floatForKey("column width image portrait") * fScreen;
			} else if(category == BBMMPrefabColumnCategory.inner){
				return BBConfigManager.instance.floatForKey("column width inner portrait") * fScreen;
			} else if(category == BBMMPrefabColumnCategory.text){
				return BBConfigManager.instance.floatForKey("column width text portrait") * fScreen;
			}
		}
		return 0.8f * fScreen;
	}
	/// <summary>
	/// Uses the same keys as widthForCatagory, but for this block's own columnCategory and with no
	/// screen multiply; otherwise it returns a bare 0.8.
	/// </summary>
	public float columnWidthFactor(){
		if(ResolutionController.isLandscape()){
			if(columnCategory == BBMMPrefabColumnCategory.full){
				return BBConfigManager.instance.floatForKey("column width full landscape");
			} else if(columnCategory == BBMMPrefabColumnCategory.image){
				return BBConfigManager.instance.floatForKey("column width image landscape");
			} else if(columnCategory == BBMMPrefabColumnCategory.inner){
				return BBConfigManager.instance.floatForKey("column width inner landscape");
			} else if(columnCategory == BBMMPrefabColumnCategory.text){
				return BBConfigManager.instance.floatForKey("column width text landscape");
			}
		} else {
			if(columnCategory == BBMMPrefabColumnCategory.full){
				return BBConfigManager.instance.floatForKey("column width full portrait");
			} else if(columnCategory == BBMMPrefabColumnCategory.image){
				return BBConfigManager.instance.floatForKey("column width image portrait");
			} else if(columnCategory == BBMMPrefabColumnCategory.inner){
				return BBConfigManager.instance.floatForKey("column width inner portrait");
			} else if(columnCategory == BBMMPrefabColumnCategory.text){
				return BBConfigManager.instance.floatForKey("column width text portrait");
			}
		}
		return 0.8f;
	}
	public float effectiveScreenWidth(){
		// When the "force screen width" flag is set, the configured width replaces Screen.width in
		// every column width computed here.
		if(BBConfigManager.instance.boolForKey("force screen width")){
			return BBConfigManager.instance.floatForKey("forced screen width");
		}
		return Screen.width;
	}
	public virtual void resetOrientationValues(){
		columnWidth = widthForCatagory(columnCategory);
		// A position is filled in only when none is set, and it is also written to the layout's
		// lastTextPosition.
		if(pagePosition == BBMMPrefabPosition.none){
			pagePosition = BBMasterLayout.instance.defaultTextPosition();
			BBMasterLayout.instance.lastTextPosition = pagePosition;
		}
	}
	public virtual void setPrefabPreset(BBContentBlockPreset preset){}
	public virtual void prefabShouldShow(){ }
	public virtual void prefabShouldFinish(){
	}
	public virtual void prefabShouldStart(BBHashTable theLinkRecord){
		linkRecord = theLinkRecord;
		// A null record returns early, leaving linkRecord null and blockKey unchanged, and no
		// action runs.
		if(linkRecord == null){ return; }
		// blockKey keeps its old value when the record has no key; a value that is not a string
		// becomes null through the as cast.
		if(linkRecord["blockKey"] != null){
			blockKey = linkRecord["blockKey"] as string;
		}
		// A missing or non-string "type" reaches the dispatch as null.
		performActionOnPrefabWithChunk(linkRecord["type"] as string, linkRecord);
	}
	public void BBTempBlockShouldMoveOut(){
		// The notification server calls this by name after a "tempBlock" action. It asks the block
		// layout to move out this block's parent content area, which may be null.
		BBMasterLayout.instance.blockLayout.moveBlockOut(parentContentArea());
	}
	public virtual bool performActionOnPrefabWithChunk(string action, BBHashTable chunk){
		// Only "tempBlock" is handled here: it registers this GameObject under the name of the
		// method above. The base version always returns false.
		if(action == "tempBlock"){
			BBNotificationServer.instance.addObserver(gameObject, "BBTempBlockShouldMoveOut");
		}
		return false;
	}
	public virtual BBMMPrefabLayer mmLayer(){
		return BBMMPrefabLayer.scrollFront;
	}
	
	public string configKeyForPreset(string suffix){
		// Combines configPrefix, "block" and the suffix, so blocks with different prefixes read
		// different config values.
		return BBConfigManager.configKeyWithPreset(configPrefix, "block", suffix);
	}
	public void shiftContent(float xShift, float yShift){
		shiftContent(xShift, yShift, 0f);
	}
	public void shiftContent(float xShift, float yShift, float zShift){
		// With a subContainer the shift is absolute, so calling it twice leaves the same position.
		// Without one, each child is moved by the offset, so two calls shift it twice.
		if(subContainer != null){
			subContainer.transform.localPosition = new Vector3(xShift, yShift, zShift);
		} else {
			Vector3 pos;
			foreach(Transform kid in transform){
				pos = kid.localPosition;
				pos.x += xShift;
				pos.y += yShift;
				pos.z += zShift;
				kid.localPosition = pos;
			}
		}
	}
	
	/* 
 * injector methods
 */ 
	public void injectText(string content, string position = ""){
		// The position tag, named by an empty string by default, goes in before its text.
		BBMasterLayout.instance.addInjectionTag(position, string.Empty);
		BBMasterLayout.instance.addInjectionTag("text", content);
	}
	public void injectQuip(string content){
		// This emits a break, the preset, the text and another break, in that order.
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("preset", "player speech");
		BBMasterLayout.instance.addInjectionTag("text", content);
		injectBreak();
	}
	public void injectOtherQuip(string content, string otherSprite){
		injectBreak();
		BBMasterLayout.instance.addInjectionTag("preset", "other speech");
		// The order here is break, preset, rightSprite, text, break.
		BBMasterLayout.instance.addInjectionTag("rightSprite", otherSprite);
		BBMasterLayout.instance.addInjectionTag("text", content);
		injectBreak();
	}
	public void injectWaitForTap(){
		// This tag is queued as a whole table holding only a "type" field, not as a name/value
		// pair.
		BBHashTable waiter = new BBHashTable();
		waiter["type"] = "waitForTap";
		BBMasterLayout.instance.addInjectionTag(waiter);
	}
	public void injectNamedSection(string sectionName){
		BBMasterLayout.instance.addInjectionTag("includeNamedSection", sectionName);
	}
	public void injectBreak(){
		BBMasterLayout.instance.addInjectionTag("parabreak", string.Empty);
	}
	public void injectConfig(string configKey, string configValue){
		// The key and value travel together in one chunk of type "pickupConfig".
		BBHashTable theChunk = new BBHashTable();
		theChunk["configKey"] = configKey;
		theChunk["configValue"] = configValue;
		theChunk["type"] = "pickupConfig";
		BBMasterLayout.instance.addInjectionTag(theChunk);
	}
	public virtual string blocktype(){
		return "BBBelreLinPrefab";
	}
}
