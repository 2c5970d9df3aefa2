/*
 * On click, adds qty of gameID by reading the current inventory quantity and writing the sum, then
 * asks ancestors to refresh.
 */
using UnityEngine;

public class BBActionPickupItem : MonoBehaviour
{
	public string gameID;
	public int qty = 1;

	private void OnClick()
	{
		int outQty = BBGameController.instance.character.inventoryItemQuantity(this.gameID) + this.qty;
		BBGameController.instance.character.setItem(this.gameID, outQty);

		// let everyone know we've changed our hand
		this.SendMessageUpwards("refresh", SendMessageOptions.DontRequireReceiver);
	}
}
