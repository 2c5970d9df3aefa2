/*
 * Shows the book's last editor, prefixed with "ed:", in a label component on the same object,
 * refreshing on each current-section change; the label is looked up lazily and, if absent, nothing
 * is written.
 */
using UnityEngine;
using App42.ServiceApi.Json.Lib;

public class BBBookMMEditor : MonoBehaviour {

	private BBUILabelContent labelContent;
	

	// Use this for initialization
	void Start () {
		BBNotificationServer.instance.addObserver(gameObject,"BBCurrentSectionDidChangeInBook");

		
	}
	
	
	public void BBCurrentSectionDidChangeInBook()
	{
		
		if(labelContent == null)
		{
			 labelContent = GetComponent<BBUILabelContent>();
		}
		
		
		if(labelContent == null)
		{
			return;
		}
		
		
		labelContent.setLabelContent("ed:"+BBBookController.instance.book.lastEditor);
		
	}


}
