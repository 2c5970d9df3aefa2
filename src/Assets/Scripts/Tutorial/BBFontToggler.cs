/*
 * On click, moves the enclosing panel out and saves the current section for jumping back. It then
 * loads the section that switches fonts: the dyslexic one when the default font is regular, the
 * regular one otherwise.
 */
using UnityEngine;

public class BBFontToggler : MonoBehaviour
{
	public string namedSectionForRegular = "changetoregular";
	public string namedSectionForDyslexic = "changetodyslexic";
	
	private void OnClick ()
	{
		SendMessageUpwards ("movePanelOut", SendMessageOptions.DontRequireReceiver);
		BBMasterLayout.instance.rememberSectionForJumpback ();
		if (BBFontController.instance.defaultFont == BBFontController.instance.regularFont) {
			BBMasterLayout.instance.loadSectionWithName (this.namedSectionForDyslexic);
		} else {
			BBMasterLayout.instance.loadSectionWithName (this.namedSectionForRegular);
		}
	}
}
