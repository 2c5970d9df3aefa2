/*
 * Wraps a TextMesh so its size, font and alpha follow global font settings. Awake finds the mesh
 * if none is assigned, records its starting characterSize and can apply the default font.
 * setContent reapplies the size adjustment, sets the text, then sends updateMeshDisplay so sibling
 * components can resize to match.
 */
using UnityEngine;
using System;



public class BBTextMesh : MonoBehaviour {
	public TextMesh theMesh;

	private float originalFontSize = 7.0f;
	public bool	 autoSetFont = true;
	
	void Awake() {
		if(theMesh == null) {
			theMesh = this.GetComponent<TextMesh>();
		}
		
		originalFontSize = theMesh.characterSize;
		
		if(autoSetFont == true) {
			setFont(BBFontController.instance.defaultFont);
		}
	}

	public virtual void setContent(string content) {
		adjustFontSize();
		theMesh.text = content;
		this.gameObject.SendMessage("updateMeshDisplay", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void setFont(Font theFont) {		
		theMesh.font = theFont;
		this.theMesh.renderer.material = theMesh.font.material;
		
		// A positive value stored under the lowercased font name overrides the controller's shared
		// line spacing.
		float newLineSpacing = BBConfigManager.instance.floatForKey("font linespacing " + theFont.name.ToLower());
		
		if(newLineSpacing > 0) {
			theMesh.lineSpacing = newLineSpacing;
		}
		else {
			theMesh.lineSpacing = BBFontController.instance.lineSpacing;
		}
	}
	
	public void adjustFontSize() {
		theMesh.characterSize = originalFontSize + BBFontController.instance.currentFontAdjust;
	}
	
	public void setAlpha(float alpha) {
		Color theColor = theMesh.color;
		theColor.a = alpha;
		theMesh.color = theColor;
	}
	
	public float meshWidth() {
		// Dividing by world scale turns renderer bounds into the object's local units.
		return theMesh.renderer.bounds.size.x / transform.lossyScale.x;
	}
	
	public float meshHeight() {
		return theMesh.renderer.bounds.size.y / transform.lossyScale.y;
	}
}
