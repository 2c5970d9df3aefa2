/*
 * Shows spriteToFade while the panel moves out and hides it again while the panel moves in.
 */
using UnityEngine;

public class FadeSpriteOnOpen : MonoBehaviour {
	public GameObject spriteToFade;
	
	public void panelWillMoveOut() {
		spriteToFade.SetActive(true);
	}
	
	public void panelWillMoveIn() {
		spriteToFade.SetActive(false);
	}
	
}
