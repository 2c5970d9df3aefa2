/*
 * Shows nine face swatches, each pairing the avatar's current primary color with a different
 * secondary color, and saves the chosen pair to the character's inventory. prefabShouldStart reads
 * the target section, finds a BBAvatarBodySprite in the scene and starts a coroutine that fills
 * one quad per frame. The coroutine advances a stored "secondaryColorIndex", so the next visit
 * starts nine colors further on. moveInDidFinish and moveOutDidBegin register and enable the quads
 * as buttons, then undo both. A click writes the quad's first two colors as 0–255 channels, posts
 * a notification, loads the stored section and queues a face cache refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBAvatarColorChooserSecondary : BBBelreLinPrefab
{
	public GameObject holder;
	public float normalHeight = 800.0f;
	public float normalWidth = 2048.0f;
	public FaceQuad quad1;
	public FaceQuad quad2;
	public FaceQuad quad3;
	public FaceQuad quad4;
	public FaceQuad quad5;
	public FaceQuad quad6;
	public FaceQuad quad7;
	public FaceQuad quad8;
	public FaceQuad quad9;
	/// <summary>
	/// Read from the link record in prefabShouldStart and loaded when any face is clicked.
	/// </summary>
	public int sectionID;
	
	/// <summary>
	/// These keys match the ones BBAvatarImage.primaryColor and secondaryColor read, so a click
	/// changes what those methods return.
	/// </summary>
	string primaryRedID = "AvatarPrimaryRed";
	string primaryGreenID = "AvatarPrimaryGreen";
	string primaryBlueID = "AvatarPrimaryBlue";
	string secondaryRedID = "AvatarSecondaryRed";
	string secondaryGreenID = "AvatarSecondaryGreen";
	string secondaryBlueID = "AvatarSecondaryBlue";

	public void moveInDidFinish()
	{
		// The quads become clickable only once move-in has finished; moveOutDidBegin reverses both
		// the registration and the collider state for every quad.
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
	}
	
	public void moveOutDidBegin()
	{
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
	}
	
	public override float blockHeight() {
		// Scales the 800-unit design height by the column width relative to the 2048-unit design
		// width; for example, a 1024 column gives 0.5 × 800 = 400.
		float multiplier = columnWidth / normalWidth;
		
		float height = normalHeight;
		height *= multiplier;

		return height;
	}
	
	/// <summary>
	/// The avatar is recolored before generateFaceQuad is called, so each quad is generated while
	/// the avatar holds that quad's three colors.
	/// </summary>
	public void setQuad(FaceQuad theQuad, Color colorA, Color colorB, Color colorC, BBAvatarBodySprite avatar) {
		theQuad.colorA = colorA;
		theQuad.colorB = colorB;
		theQuad.colorC = colorC;
		avatar.setColorsTo(colorA, colorB, colorC);
		theQuad.generateFaceQuad();
	}
	
	public void faceWasClicked(FaceQuad theQuad) {
		// Channels in 0..1 are multiplied by 255 and truncated, so r = 0.5 is stored as 127, and
		// componentColor later reads it back as 127/255 ≈ 0.498. colorC is not stored.
		BBGameController.instance.character.setItem (primaryRedID, (int)(255*theQuad.colorA.r));
		BBGameController.instance.character.setItem (primaryGreenID, (int)(255*theQuad.colorA.g));
		BBGameController.instance.character.setItem (primaryBlueID, (int)(255*theQuad.colorA.b));
		BBGameController.instance.character.setItem (secondaryRedID, (int)(255*theQuad.colorB.r));
		BBGameController.instance.character.setItem (secondaryGreenID, (int)(255*theQuad.colorB.g));
		BBGameController.instance.character.setItem (secondaryBlueID, (int)(255*theQuad.colorB.b));
		
		BBNotificationServer.instance.postNotification("BBTurntoWasPressed");
        BBMasterLayout.instance.loadSection(sectionID);
		// The face cache refresh is queued on IdleWorkQueue rather than run here, after the
		// section load has been requested.
		IdleWorkQueue.addAction( delegate() {
			Debug.Log("face cache");
			FaceFactoryCamera.instance.forceFaceCache();
		});
	}
	
	public override void prefabShouldStart(BBHashTable linkRecord) {
		// sectionID is read before the avatar check, so with no BBAvatarBodySprite in the scene
		// the click target is still set but the quads are never filled.
		sectionID = BBSystemHelper.intFromHashObject(linkRecord["sectionID"]);
        BBAvatarBodySprite avatar = FindObjectOfType(typeof(BBAvatarBodySprite)) as BBAvatarBodySprite;
        if(avatar == null) {
            return;
        }
		FaceFactoryCamera.instance.moveToColorPosition();
        StartCoroutine(multiframeFaceQuadSetter(avatar));
	}
	
	IEnumerator multiframeFaceQuadSetter(BBAvatarBodySprite avatar) {
        
        // The starting offset into the picker's colors is kept in the inventory; the primary color
        // comes from the saved RGB items.
        int index = BBGameController.instance.character.inventoryItemQuantity("secondaryColorIndex");

        Color primary = BBAvatarImage.primaryColor();

        // Each yield defers the next setQuad to a later frame, spreading the nine generateFaceQuad
        // calls over successive frames.
        yield return null;

        // The post-increment gives quad1 the stored index and each following quad the next one; a
        // stored 4 fills quads 1–9 with colors 4 through 12.
        setQuad(quad1, primary, BBColorPicker.primary(index++), Color.gray, avatar);

        yield return null;
        
        setQuad(quad2, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;
        
        setQuad(quad3, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;
        
        setQuad(quad4, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;
        
        setQuad(quad5, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;
        
        setQuad(quad6, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;
        
        setQuad(quad7, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;
        
        setQuad(quad8, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        yield return null;

        setQuad(quad9, primary, BBColorPicker.primary(index++), Color.gray, avatar);
        
        // After nine increments the stored value grows by nine, for example 4 becomes 13, so the
        // next load shows the next nine colors.
        BBGameController.instance.character.setItem("secondaryColorIndex", index);
        
    }
	
	public override void prefabShouldShow() {
		// The holder's existing scale is multiplied, so the result depends on the scale it had
		// before the call; a unit scale with a 1536 column becomes 0.75.
		float multiplier = columnWidth / normalWidth;
		Vector3 scale = holder.transform.localScale;
		scale = scale * multiplier;

		holder.transform.localScale = scale;
	}
}
