/*
 * Builds a scrollable row of achievement cards when the panel comes in and removes them after it
 * leaves. panelWillMoveIn spawns one card per achievement ID under achieveHolder, passes each card
 * the scroller through SendMessage (cards without a receiver ignore it), lays the cards out,
 * scrolls, then shows the scroller buttons. panelWillMoveOut hides the buttons, and
 * panelDidMoveOut destroys the spawned cards so the next move-in starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementPanel : MonoBehaviour {
	public ObjectSpacer achieveHolder;
	public CardScroll	achieveScroller;
	public List<GameObject>	scrollerButtons;

	public float	cardScale = 0.75f;
	// ********************************************
	// ********************************************
	// ********************************************
	public void panelWillMoveIn() {

		foreach(string achievementID in BBAchievementController.instance.allAchievementIDs) {
			GameObject newCard = BBAchievementController.instance.spawnCard(achievementID, achieveHolder.gameObject, cardScale);

			newCard.SendMessage("assignScrollParent", achieveScroller, SendMessageOptions.DontRequireReceiver);
		}
		
		achieveHolder.spaceObjects();
		
		
		
		float effectiveScreenWidth = ResolutionAdjustment.effectiveScreenWidth(achieveHolder.transform);
		
		// The scroll target is half the effective width minus 10; for example, a width of 1024
		// gives 502.
		achieveScroller.attractScroll(effectiveScreenWidth/2 - 10.0f);

		foreach(GameObject go in scrollerButtons) {
			if(go != null) go.SetActive(true);
		}

	}
	
	public void panelWillMoveOut() {
		Debug.Log("trading card panel will move out");
		
		foreach(GameObject go in scrollerButtons) {
			if(go != null) go.SetActive(false);
		}
	}
	
	public void panelDidMoveOut() {
		Debug.Log("trading card panel did move out");
		
		foreach(Transform child in achieveHolder.transform) {
			Destroy(child.gameObject);
		}
		
		foreach(GameObject go in scrollerButtons) {
			if(go != null) go.SetActive(false);
		}
		
	}

	public void panelDidMoveIn() {
		Debug.Log("trading card panel did move in");
	}
}
