/*
 * Writes "Section:" followed by the book controller's current section ID into a label on the same
 * object after each section change; without a label component the update is skipped.
 */
using UnityEngine;

public class BBPageNumber : MonoBehaviour {

	private BBUILabelContent labelContent;
	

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
		
		
		int sectionID = BBBookController.instance.currentSectionID;

		
		labelContent.setLabelContent("Section:"+sectionID);

	}


}
