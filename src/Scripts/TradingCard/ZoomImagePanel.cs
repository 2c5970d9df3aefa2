/*
 * Shows one image in a sliding panel, opened by the openImage or openGalleryImage notifications
 * and closed by BBMapClickedNotification. The backing and frame appear only after the panel's
 * easeIn delay. On close the panel moves out, and deactivateImage runs after easeOut.
 */
using UnityEngine;

public class ZoomImagePanel : MonoBehaviour {
	
	public UITexture theImage;
	public GameObject backing;
	public GameObject frame;
	
	private int sectionOnClose = -1;
	

	
	void Start(){
		BBNotificationServer.instance.addObserver(gameObject, "openImage");
		BBNotificationServer.instance.addObserver(gameObject, "openGalleryImage");
		BBNotificationServer.instance.addObserver(gameObject, "BBMapClickedNotification");
	}
	
	void Update(){
	}
	
	
	
	public void openGalleryImage(string galleryImageID){
		
		BBHashTable clueHolder = BBBookController.instance.book.gameObjectWithID(galleryImageID);
		
		if (clueHolder == null){
			Debug.Log ("CANNOT open GALLERY Image");
			return;
		}
		
		// Stored so that closing a gallery image loads that book section instead of hiding the
		// backing.
		sectionOnClose = int.Parse(clueHolder["section"].ToString());
		
		
		GetComponent<BBPanelMover>().movePanelIn();
		
		theImage.mainTexture = BBResourceLoader.imageWithName(galleryImageID);
		
		Invoke("activateImage", GetComponent<BBPanelMover>().easeIn);
	}

	
	public void openImage(GameObject inlineImage){
			
		sectionOnClose = -1;

		GetComponent<BBPanelMover>().movePanelIn();
		theImage.mainTexture = BBResourceLoader.imageWithName(inlineImage.GetComponent<BBInlineImage>().imageName);
		
		Invoke("activateImage", GetComponent<BBPanelMover>().easeIn);
	}
	
	public void activateImage(){
		backing.gameObject.SetActive(true);
		frame.gameObject.SetActive(true);
		frame.GetComponent<BBMapScale>().initScale();
	}
	
	public void BBMapClickedNotification(){
		closeImage();
	}
	
	public void closeImage(){
		// Cancels a pending activateImage so a close during the slide-in does not bring the frame
		// back.
		CancelInvoke("activateImage");
		frame.gameObject.SetActive(false);
		GetComponent<BBPanelMover>().movePanelOut();
		Invoke("deactivateImage", GetComponent<BBPanelMover>().easeOut);
	}
	
	public void deactivateImage(){
		
		// -1 marks an inline image; with a stored section, the backing stays active while that
		// section loads.
		if (sectionOnClose >= 0){
			BBMasterLayout.instance.loadSection(sectionOnClose);
			sectionOnClose = -1;
		} else {
			backing.gameObject.SetActive(false);
		}
		
		
		
		
		
		
	}
}
