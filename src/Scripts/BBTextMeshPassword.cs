/*
 * Shows one asterisk per character and keeps the real text in rawContent so refreshWrap can show
 * it again. characterSize is then reset to startCharacterSize. If scaleWidth is positive, the size
 * drops one step at a time until the masked text fits. The resulting height goes into scaleHeight.
 */
using UnityEngine;
using System.Text;

public class BBTextMeshPassword : BBTextMesh {
	public float scaleWidth;
	public float scaleHeight;
	public string rawContent;
	
	
	public int startCharacterSize = 10;
	
	// *************************************************
	// *************************************************
	// *************************************************
	
	public void refreshWrap() {
		setContent(rawContent);
	}
	
	// *************************************************

	
	public override void setContent(string content) {
		if(theMesh == null) {
			theMesh = this.GetComponent<TextMesh>();
		}
		
		if(theMesh == null) {
			Debug.Log("MESH IS NULL " + this.gameObject.name);
		}
		
		adjustFontSize();
		
		
		// Null or empty input becomes a fixed message, so the mask always has characters.
		if(content == null || content.Length < 1) content = "cannot find content.";
		rawContent = content;
		
		StringBuilder starContent = new StringBuilder();

		for(int i=0; i<rawContent.Length;i++) {
			starContent.Append("*");
		}
		
		theMesh.text = starContent.ToString();
		
		theMesh.characterSize = startCharacterSize;
		
		if(scaleWidth > 0) {
			while(meshWidth() > scaleWidth) {
				theMesh.characterSize = theMesh.characterSize - 1;
			}
		}

		scaleHeight = this.meshHeight();
	}
}
