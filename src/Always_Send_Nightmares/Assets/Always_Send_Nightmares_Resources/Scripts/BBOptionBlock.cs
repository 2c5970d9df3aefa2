/*
 * An option block whose text and click message can come from a dynamicOption chunk. A click posts
 * that message and then BBOptionBlockDidPress with the block itself, so a listener such as the
 * combat control can tell which choice was pressed. While alive, every block listens for
 * OptionBlockShouldMoveOut, so one broadcast removes all of them together; prefabShouldFinish
 * unsubscribes.
 */
using UnityEngine;

public class BBOptionBlock : BBTurntoBlock {
	public bool moveOutOnClick;
	public BBHashTable myLinkRecord;
	
	public string notificationMessage = string.Empty;
	
	public override void prefabShouldStart(BBHashTable linkRecord) {
		base.prefabShouldStart(linkRecord);
		BBNotificationServer.instance.addObserver(gameObject, "OptionBlockShouldMoveOut");
	}
	
	
	public override void prefabShouldFinish() {
		BBNotificationServer.instance.removeObserver(gameObject, "OptionBlockShouldMoveOut");
	}
	
	public void OptionBlockShouldMoveOut() {
		
		BBMasterLayout.deregisterButton(gameObject);
		BBContentArea area = parentContentArea();
		if (area == null) {
			return;
		}
		
		// blockOrder is set to 0 before the block is handed to the layout mover.
		area.blockOrder = 0;
		BBMasterLayout.instance.blockLayout.moveBlockOut(area);
		
	}
	
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		// Places the chunk's value as label text and makes the block an active link that remembers
		// dynamicNotification.
		if (action == "dynamicOption") {
			string newLink = chunk["value"] as string;
			
			
			BBHashTable newChunk = new BBHashTable();
			newChunk["value"] = newLink;
			rawContent.handleTag("text", newChunk);
			label.setContent(rawContent.stringValue());
			
			actionChunk = chunk;
			isActiveLink = true;
			updateSprite();
			notificationMessage = chunk["dynamicNotification"] as string;

			return true;
		}
		if (base.performActionOnPrefabWithChunk(action, chunk)) {
			return true;
		}
		return false;
		
	}
	
	public override void OnClick() {
		// A drag past the cutoff counts as a scroll, not a tap, and the vertical drag total is
		// reset.
		if (dragDidExceedCutoff()) {
			totalDrag.y = 0;
			return;
		}
		
		BBContentBlockMover mover = GetComponent<BBContentBlockMover>();
		if (mover != null) {
			mover.moveOutTransitionType = BBTransitionType.fromRight;
		}
		
		if (notificationMessage != null) {
			BBNotificationServer.instance.postNotification(notificationMessage);
			BBNotificationServer.instance.postNotification("BBOptionBlockDidPress", gameObject);
		}
	
		BBNotificationServer.instance.postNotification("BBActionDidComplete");
		// Lets sibling components react, for example
		// BBOptionJumpToFacebookTrade.optionBlockDidPress.
		SendMessage("optionBlockDidPress", SendMessageOptions.DontRequireReceiver);
		if (moveOutOnClick) {	
			OptionBlockShouldMoveOut();
		}
	}
	
} 
