/*
 * Shows a 3D avatar for the current character under avatarParent, choosing one of eight prefabs by
 * gender and power from the character's inventory. Start subscribes to "BBCharacterStateDidChange"
 * and runs the handler of that name once. Each later call works out the prefab again and replaces
 * the instance only when the prefab's name differs. It then broadcasts updateItemStatus so the
 * avatar's children can refresh.
 */
using UnityEngine;

public class BBHeroCreatePanel : MonoBehaviour
{
	public GameObject femaleETSPrefab;
	public GameObject maleETSPrefab;
	
	public GameObject femalePsiPrefab;
	public GameObject malePsiPrefab;

	public GameObject femaleStrengthPrefab;
	public GameObject maleStrengthPrefab;
	
	public GameObject femaleEnergyPrefab;
	public GameObject maleEnergyPrefab;
	
	private GameObject currentCharacterAvatar;
	
	public GameObject avatarParent;

	public void Start ()
	{
		BBNotificationServer.instance.addObserver (gameObject, "BBCharacterStateDidChange");
		BBCharacterStateDidChange ();
	}
	
	public void BBCharacterStateDidChange ()
	{
		GameObject characterPrefab = this.characterPrefab ();
		// With no character there is nothing to choose from, so any avatar already shown is left
		// as it is.
		if (characterPrefab == null) {
			return;
		}
		if (currentCharacterAvatar == null) {
			currentCharacterAvatar = NGUITools.AddChild (avatarParent, characterPrefab);
		}
		// A name mismatch means gender or power changed; on a match the existing avatar is kept
		// and only refreshed below.
		if (currentCharacterAvatar.name != characterPrefab.name) {
			Destroy (currentCharacterAvatar);
			currentCharacterAvatar = NGUITools.AddChild (avatarParent, characterPrefab);
			currentCharacterAvatar.transform.localScale = characterPrefab.transform.localScale;
		}
		currentCharacterAvatar.BroadcastMessage ("updateItemStatus", SendMessageOptions.DontRequireReceiver);
	}
	
	public GameObject characterPrefab ()
	{
		if (BBGameController.instance.character == null) {
			return null;
		}
		// Any AvatarFemale item selects the female set; a count of zero or less falls through to
		// the male set.
		if (BBGameController.instance.character.inventoryItemQuantity ("AvatarFemale") > 0) {
			return femaleCharacterPrefab ();
		} else {
			return maleCharacterPrefab ();
		}
	}
	
	public GameObject femaleCharacterPrefab ()
	{
		// Powers are checked in a fixed priority: ETS, then EnergyBlast, then Strength, with Psi
		// as the fallback. For example, a character holding both AvatarStrength and AvatarETS gets
		// the ETS prefab.
		if (BBGameController.instance.character.inventoryItemQuantity ("AvatarETS") > 0) {
			return femaleETSPrefab;
		} else if (BBGameController.instance.character.inventoryItemQuantity ("AvatarEnergyBlast") > 0) {
			return femaleEnergyPrefab;
		} else if (BBGameController.instance.character.inventoryItemQuantity ("AvatarStrength") > 0) {
			return femaleStrengthPrefab;
		} else {
			return femalePsiPrefab;
		}
	}
	
	public GameObject maleCharacterPrefab ()
	{
		// Uses the same priority as femaleCharacterPrefab, so both chains must be kept in step
		// when a power is added.
		if (BBGameController.instance.character.inventoryItemQuantity ("AvatarETS") > 0) {
			return maleETSPrefab;
		} else if (BBGameController.instance.character.inventoryItemQuantity ("AvatarEnergyBlast") > 0) {
			return maleEnergyPrefab;
		} else if (BBGameController.instance.character.inventoryItemQuantity ("AvatarStrength") > 0) {
			return maleStrengthPrefab;
		} else {
			return malePsiPrefab;
		}
	}
}
