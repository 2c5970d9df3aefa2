/*
 * Handles updateMeshDisplay by sizing a quad and a widget to the text mesh bounds plus padding on
 * each side.
 */
using UnityEngine;

public class BBTextMeshBackgroundQuad : MonoBehaviour {
	public BBTextMesh	theMesh;
	public UIWidget		theWidget;
	public BBGradientQuad	theQuad;
	public BBBlockPadding	padding;

	public void updateMeshDisplay() {
		float newWidth = theMesh.meshWidth();
		float newHeight = theMesh.meshHeight();
		
		newWidth += padding.left + padding.right;
		newHeight += padding.top + padding.bottom;
		
		Vector3 newPosition = this.theMesh.gameObject.transform.localPosition;

		// Both backgrounds are placed half the unpadded text height above the mesh; the quad keeps
		// its own z.
		newPosition.y += theMesh.meshHeight() / 2;
		
		Vector3 newScale = new Vector3(newWidth, newHeight, 1);
		
		this.theQuad.gameObject.transform.localScale = newScale;
		this.theWidget.gameObject.transform.localScale = newScale;
		
		this.theWidget.gameObject.transform.localPosition = newPosition;
		newPosition.z = theQuad.gameObject.transform.localPosition.z;
		
		this.theQuad.gameObject.transform.localPosition = newPosition;
		
	}
}
