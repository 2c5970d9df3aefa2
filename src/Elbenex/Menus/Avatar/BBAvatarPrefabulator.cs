/*
 * Creates an avatar prefab under avatarParent when its panel moves in and destroys it when the
 * panel moves out. The name is "male" or "female" plus the first owned power, checked as ETS, PSI,
 * Energy, Strength, e.g. "femalePSI"; owning none falls back to ETS.
 */
using UnityEngine;

public class BBAvatarPrefabulator : MonoBehaviour
{
	public GameObject avatarParent;
	private GameObject child;
	
	public void panelWillMoveIn()
	{
		GameObject go = BBMasterPrefabHandler.instance.makePrefabWithName(prefabNameForCharacter(),avatarParent);
		go.SetActive(true);
		// Only the latest instance is kept, so panelDidMoveOut destroys just that one.
		child = go;
	}
	
	private string prefabNameForCharacter()
	{
		string genderPrefix = string.Empty;
		if(BBGameController.instance.character.inventoryItemQuantity("avatarmale") > 0)
		{
			genderPrefix = "male";
		}
		else
		{
			genderPrefix = "female";
		}
		
		if(BBGameController.instance.character.inventoryItemQuantity("avatarETS") > 0)
		{
			return genderPrefix + "ETS";
		}
		if(BBGameController.instance.character.inventoryItemQuantity("avatarPsionic") > 0)
		{
			return genderPrefix + "PSI";
		}
		if(BBGameController.instance.character.inventoryItemQuantity("avatarEnergyBlast") > 0)
		{
			return genderPrefix + "Energy";
		}
		if(BBGameController.instance.character.inventoryItemQuantity("avatarStrength") > 0)
		{
			return genderPrefix + "Strength";
		}
		return genderPrefix + "ETS";
	}
	
	public void panelDidMoveOut()
	{
		Destroy(child);
	}
}
