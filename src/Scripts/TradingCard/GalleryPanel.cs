/*
 * When the panel moves in, fills galleryHolder with one thumbnail per book object of type
 * altItemType and gives each galleryScroller as its scroll parent. The ObjectSpacer then spaces
 * them, and the scroll buttons are shown. Moving out hides the buttons and destroys the
 * thumbnails. An openGalleryImage notification hides both without destroying anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class GalleryPanel : MonoBehaviour {

	
	public bool testMode = false;
	public ObjectSpacer galleryHolder;
	public CardScroll galleryScroller;
	public float cardScale = 0.75f;
	
	public string altItemType = string.Empty;
	public GameObject altCard;
	
	public List<GameObject> scrollerButtons;
	
	private static GalleryPanel sharedInstance = null;
	/// <summary>
	/// Finds the scene's GalleryPanel on first use and caches it; when none exists it logs and
	/// returns null.
	/// </summary>
	public static GalleryPanel instance {
  		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(GalleryPanel)) as GalleryPanel;
				
				if (sharedInstance == null) {
						Debug.Log("Could not locate a GalleryPanel object. You have to have exactly one GalleryPanel in the scene.");
					}				
				} return sharedInstance;
			}
	}
	
	void Start(){
		BBNotificationServer.instance.addObserver(gameObject, "openGalleryImage");
	}
	
	
	
	public void panelWillMoveIn(){
		
		
		
		// With no altItemType nothing is spawned and the buttons keep their state.
		if (altItemType == null || altItemType == "" || altItemType == string.Empty){
			return;	
		}
		
		
	
		//spawn a card for each event
		BBArrayList galleryImages = BBBookController.instance.book.gameObjectsOfType(altItemType);
		for (int i = 0; i < galleryImages.Count; i++){
			string clueID = ((BBHashTable)galleryImages[i])["gameID"].ToString();
			GameObject galleryThumb = BBAchievementController.instance.spawnGalleryCard(clueID, galleryHolder.gameObject, cardScale, altCard);
			galleryThumb.SendMessage("assignScrollParent", galleryScroller, SendMessageOptions.DontRequireReceiver);
		}
		galleryHolder.spaceObjects();
		
		float effectiveWidth = ResolutionAdjustment.effectiveScreenWidth(galleryHolder.transform);
		
		// A zero shift leaves the content in place but copies its position onto the scroller's
		// second target.
		galleryScroller.attractScroll(0);
		
		
		//activate my scroll controls
		foreach (GameObject theButton in scrollerButtons){
			if (theButton != null){
				theButton.SetActive(true);
			}
		}
		
	}
	
	public void panelWillMoveOut(){
		
		Debug.Log("trading card panel will move out");
		
		//deactivate my scroll controls
		foreach (GameObject theButton in scrollerButtons){
			if (theButton != null){
				theButton.SetActive(false);
			}
		}
	}
	
	public void panelDidMoveOut(){
		Debug.Log("trading card panel did move out");
		
		//kill off spawned stuffs
		foreach (Transform child in galleryHolder.transform){
			Destroy(child.gameObject);
		}
		
		foreach (GameObject theButton in scrollerButtons){
			if (theButton != null){
				theButton.SetActive(false);
			}
		}
		
	}
	
	public void panelDidMoveIn(){
		Debug.Log("trading card panel did move in");
		
	}
	
	public void openGalleryImage(){
		

		
		//deactivate my scroll controls
		foreach (GameObject theButton in scrollerButtons){
			if (theButton != null){
				theButton.SetActive(false);
			}
		}
		
		// Hidden, not destroyed; they stay hidden until panelDidMoveOut removes them.
		foreach (Transform child in galleryHolder.transform){
			child.gameObject.SetActive(false);
		}
	}

	
	
}
