/*
 * Fits text to scaleWidth. It starts at startCharacterSize and lowers characterSize by one until
 * meshWidth no longer exceeds scaleWidth; a scaleWidth of zero or less skips the shrinking. The
 * final height goes into scaleHeight, and updateMeshDisplay is sent so backgrounds follow.
 */
using UnityEngine;

public class BBTextMeshWordScale : BBTextMesh {
	public float scaleWidth;
	public float scaleHeight;
	
	public int startCharacterSize = 10;


	public void refreshWrap() {
		setContent(theMesh.text);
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
		

		if(content == null || content.Length < 1) content = "cannot find content.";
		
		
		theMesh.text = content;
		
		theMesh.characterSize = startCharacterSize;
		
		if(scaleWidth > 0) {
			while(meshWidth() > scaleWidth) {
				theMesh.characterSize = theMesh.characterSize - 1;
			}
		}

		scaleHeight = this.meshHeight();
		
		this.gameObject.SendMessage("updateMeshDisplay", SendMessageOptions.DontRequireReceiver);
	}
}
