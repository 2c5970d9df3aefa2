using UnityEngine;

public class BBAvatarPrefabulator : MonoBehaviour
{
	public GameObject avatarParent;
	private GameObject child;
	
	public void panelWillMoveIn()
	{
		GameObject go = BBMasterPrefabHandler.instance.makePrefabWithName(prefabNameForCharacter(),avatarParent);
		go.SetActive(true);
		child = go;
	}
	
	private string prefabNameForCharacter()
	{
		string strStart = string.Empty;
		if(BBGameController.instance.character.inventoryItemQuantity("avatarmale") > 0)
		{
			strStart = "male";
		}
		else
		{
			strStart = "female";
		}
		
		if(BBGameController.instance.character.inventoryItemQuantity("avatarETS") > 0)
		{
			return strStart + "ETS";
		}
		if(BBGameController.instance.character.inventoryItemQuantity("avatarPsionic") > 0)
		{
			return strStart + "PSI";
		}
		if(BBGameController.instance.character.inventoryItemQuantity("avatarEnergyBlast") > 0)
		{
			return strStart + "Energy";
		}
		if(BBGameController.instance.character.inventoryItemQuantity("avatarStrength") > 0)
		{
			return strStart + "Strength";
		}
		return strStart + "ETS";
	}
	
	public void panelDidMoveOut()
	{
		Destroy(child);
	}
}
