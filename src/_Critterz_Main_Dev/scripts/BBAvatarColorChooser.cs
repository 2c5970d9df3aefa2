/*
 * Offers nine colour swatches for the avatar and saves the one that is clicked. On start it finds
 * the avatar in the scene and fills one FaceQuad per frame with consecutive primary palette
 * colours. It saves the palette index, so the next visit continues where this one stopped. The
 * layout callbacks turn the quads' buttons and colliders on after moving in and off when moving
 * out. A click stores the primary and secondary colours as 0-255 character items and loads the
 * section given in the link record.
 */
using UnityEngine;
using System.Collections;

public class BBAvatarColorChooser : BBBelreLinPrefab {
	public GameObject holder;
	public FaceQuad quad1;
	public FaceQuad quad2;
	public FaceQuad quad3;
	public FaceQuad quad4;
	public FaceQuad quad5;
	public FaceQuad quad6;
	public FaceQuad quad7;
	public FaceQuad quad8;
	public FaceQuad quad9;
	public int sectionID;

	/// <summary>
	/// normalHeight and normalWidth are the design size, which is scaled to the actual column
	/// width.
	/// </summary>
	public float normalHeight = 800;
	public float normalWidth = 2048;

	private string primaryRedID = "AvatarPrimaryRed";
	private string primaryGreenID = "AvatarPrimaryGreen";
	private string primaryBlueID = "AvatarPrimaryBlue";
	private string secondaryRedID = "AvatarSecondaryRed";
	private string secondaryGreenID = "AvatarSecondaryGreen";
	private string secondaryBlueID = "AvatarSecondaryBlue";

	public void moveInDidFinish() {
		BBMasterLayout.registerButton(quad1.gameObject);
		BBMasterLayout.registerButton(quad2.gameObject);
		BBMasterLayout.registerButton(quad3.gameObject);
		BBMasterLayout.registerButton(quad4.gameObject);
		BBMasterLayout.registerButton(quad5.gameObject);
		BBMasterLayout.registerButton(quad6.gameObject);
		BBMasterLayout.registerButton(quad7.gameObject);
		BBMasterLayout.registerButton(quad8.gameObject);
		BBMasterLayout.registerButton(quad9.gameObject);
		quad1.collider.enabled = true;
		quad2.collider.enabled = true;
		quad3.collider.enabled = true;
		quad4.collider.enabled = true;
		quad5.collider.enabled = true;
		quad6.collider.enabled = true;
		quad7.collider.enabled = true;
		quad8.collider.enabled = true;
		quad9.collider.enabled = true;

		// Sends updateDisplay through the holder's hierarchy; DontRequireReceiver avoids an error
		// if no object handles it.
		holder.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);

	}

	public void moveOutDidBegin() {
		BBMasterLayout.deregisterButton(quad1.gameObject);
		BBMasterLayout.deregisterButton(quad2.gameObject);
		BBMasterLayout.deregisterButton(quad3.gameObject);
		BBMasterLayout.deregisterButton(quad4.gameObject);
		BBMasterLayout.deregisterButton(quad5.gameObject);
		BBMasterLayout.deregisterButton(quad6.gameObject);
		BBMasterLayout.deregisterButton(quad7.gameObject);
		BBMasterLayout.deregisterButton(quad8.gameObject);
		BBMasterLayout.deregisterButton(quad9.gameObject);
		quad1.collider.enabled = false;
		quad2.collider.enabled = false;
		quad3.collider.enabled = false;
		quad4.collider.enabled = false;
		quad5.collider.enabled = false;
		quad6.collider.enabled = false;
		quad7.collider.enabled = false;
		quad8.collider.enabled = false;
		quad9.collider.enabled = false;
	}

	public void blockWillBeDestroyed() {
		quad1.destroyTexture();
		quad2.destroyTexture();
		quad3.destroyTexture();
		quad4.destroyTexture();
		quad5.destroyTexture();
		quad6.destroyTexture();
		quad7.destroyTexture();
		quad8.destroyTexture();
		quad9.destroyTexture();
	}

	public override float blockHeight() {
		// Keeps the design aspect ratio. For example, a column width of 1024 gives a factor of 0.5
		// and a height of 400.
		float scaleFactor = (columnWidth/ normalWidth);
		float height = normalHeight;
		height *= scaleFactor;
		return height;
	}

	public void setQuad(FaceQuad theQuad, Color colorA, Color colorB, Color colorC, BBAvatarBodySprite avatar) {
		theQuad.colorA = colorA;
		theQuad.colorB = colorB;
		theQuad.colorC = colorC;
		// Also recolours the one shared avatar with each quad's colours before that quad is
		// generated.
		avatar.setColorsTo(colorA, colorB, colorC);
		theQuad.generateFaceQuad();
	}

	public void faceWasClicked(FaceQuad theQuad) {
			// Converts each channel to 0-255 by truncation, so 0.5 becomes 127.
			BBGameController.instance.character.setItem(primaryRedID, (int)(255 * theQuad.colorA.r));
			BBGameController.instance.character.setItem(primaryGreenID, (int)(255 * theQuad.colorA.g));
			BBGameController.instance.character.setItem(primaryBlueID, (int)(255 * theQuad.colorA.b));
			BBGameController.instance.character.setItem(secondaryRedID, (int)(255 * theQuad.colorB.r));
			BBGameController.instance.character.setItem(secondaryGreenID, (int)(255 * theQuad.colorB.g));
			BBGameController.instance.character.setItem(secondaryBlueID, (int)(255 * theQuad.colorB.b));

			BBNotificationServer.instance.postNotification("BBTurntoWasPressed");
			BBMasterLayout.instance.loadSection(sectionID);
	}
	
	public override void prefabShouldStart(BBHashTable linkRecord) {
		// Reads the target section from the link record before the avatar check, so it is set even
		// when no avatar is found.
		sectionID = BBSystemHelper.intFromHashObject(linkRecord["sectionID"]);
		BBAvatarBodySprite avatar = FindObjectOfType(typeof(BBAvatarBodySprite)) as BBAvatarBodySprite;
		// Without an avatar, the quads are never filled and the saved index does not move.
		if (avatar == null) return;

		StartCoroutine(multiframeFaceQuadSetter(avatar));
	}
	
	private IEnumerator multiframeFaceQuadSetter(BBAvatarBodySprite avatar) {
		// The saved palette index is the starting point, so each visit shows the next nine
		// colours.
		int index = BBGameController.instance.character.inventoryItemQuantity("primaryColorIndex");
		
		// Waits one frame before each quad, which spreads the nine quad updates over nine frames.
		yield return null;
		setQuad(quad1, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad2, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad3, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad4, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad5, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad6, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad7, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad8, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		yield return null;
		setQuad(quad9, BBColorPicker.primary(index++), Color.gray, Color.gray, avatar);
		
		// Saves the index after the nine quads; a start of 3 fills entries 3..11 and stores 12.
		BBGameController.instance.character.setItem("primaryColorIndex", index);

	}

	public override void prefabShouldShow () {
		float scaleFactor = (columnWidth / normalWidth);
		Vector3 newHolderScale = holder.transform.localScale;
		// Multiplies the current scale, so each call scales the holder again.
		newHolderScale *= scaleFactor;
		holder.transform.localScale = newHolderScale;
	}

}
