/*
 * On click, plays the click sound and hands this object's FaceQuad to each colour chooser that is
 * assigned, primary and secondary.
 */
using UnityEngine;

public class BBFaceQuadAction : GamepadControlledButton
{
	public BBAvatarColorChooser chooser;
	public BBAvatarColorChooserSecondary chooserSecondary;
	private void OnClick ()
	{
		BBSoundFX.instance.PlayClickSound ();
		if (chooser != null) {
			chooser.faceWasClicked (this.GetComponent <FaceQuad>());
		}
		if (chooserSecondary != null) {
			chooserSecondary.faceWasClicked (this.GetComponent <FaceQuad>());
		}
	}
}
