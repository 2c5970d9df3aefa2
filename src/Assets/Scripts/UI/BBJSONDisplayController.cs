/*
 * A debug panel that darkens the background when it moves in and lists the current section's
 * content chunks as JSON under a section header, with a blank line after each chunk.
 */
using UnityEngine;
using App42.ServiceApi.Json.Lib;

public class BBJSONDisplayController : MonoBehaviour
{
	public BBTextMesh label;
	
	public int columns = 80;
	
	public void panelWillMoveIn()
	{
		BBBlackoutPanel.threeQuarterBlack();
		showRawJSON();
	}
	
	private void showRawJSON()
	{
		BBSection curSection = BBBookController.instance.currentSection;
		
		string content = "SECTION "+ BBBookController.instance.currentSectionID +"\n\n";
		
		BBArrayList sectionChunks = curSection.contentChunks;
		for(int i = 0; i < sectionChunks.Count; i++)
		{
			content = content + BBJSONParser.JsonEncode(sectionChunks[i]) +"\n\n";
		}
		
		content = content + "\n-- raw character --\n";
		
		label.setContent(content);
		
	}
	
	/// <summary>
	/// Hard-wraps text every columns characters. With 80 columns, a 170-character string becomes
	/// 80, newline, 80, newline, 10; exactly 80 characters stay on one line because the loop needs
	/// more than columns.
	/// </summary>
	public string addLinebreaks(string raw)
	{
		string retContent = string.Empty;
		
		string chunk = string.Empty;
		string remainingContent = raw;
		
		while(remainingContent.Length > columns)
		{
			chunk = remainingContent.Substring(0,columns);
			remainingContent = remainingContent.Substring(columns);
			retContent = retContent + chunk +"\n";
		}
		
		retContent = retContent + remainingContent;
		
		return retContent;
	}
	
	public void panelDidMoveOut()
	{

	}

}
