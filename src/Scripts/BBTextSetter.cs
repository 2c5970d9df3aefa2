/*
 * Makes the target text object active, then passes it the content.
 */
using UnityEngine;

public class BBTextSetter : MonoBehaviour {
	public BBTextMesh myText;
	
	public void setContent(string content) {
		myText.gameObject.SetActive(true);
		myText.setContent(content);
	}
}
