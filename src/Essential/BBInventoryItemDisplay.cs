/*
 * Labels one inventory item by filling a template with the item's name, quantity and the
 * character's min and max for it. Its plus and minus pickup buttons are pointed at the item with
 * quantities 1 and -1 and are visible only when cheats are on.
 */
using UnityEngine;

public class BBInventoryItemDisplay : MonoBehaviour
{

	public string gameID;

	public BBActionPickupItem plusButton;
	public BBActionPickupItem minusButton;
	
	public BBUILabelContent label;
	public string format = "<name> x<qty>";
	
	
	
	private void Start()
	{
		if(BBConfigManager.instance.cheatsOn)
		{
			plusButton.gameObject.SetActive(true);
			minusButton.gameObject.SetActive(true);
		}
		else
		{
			plusButton.gameObject.SetActive(false);
			minusButton.gameObject.SetActive(false);
		}
		
	}
	
	public void refresh()
	{

		updateDisplay(this.gameID, BBGameController.instance.character.inventoryItemQuantity(this.gameID), this.format);
	}
	
	public void updateDisplay(string newGameID,int quantity, string aFormat)
	{
		gameID = newGameID;
		plusButton.gameID = gameID;
		plusButton.qty = 1;
		
		minusButton.gameID = gameID;
		minusButton.qty = -1;

		
		
		// A non-null format is replaced by aFormat even when aFormat is null, and the next check
		// restores the default; if format was already null, aFormat is ignored.
		if(format != null)
		{
			format = aFormat;
		}
		
		if(format == null)
		{
			format = "<name> x<qty>";
		}
		
		int min = BBGameController.instance.character.minForGameID(gameID);
		int max = BBGameController.instance.character.maxForGameID(gameID);
		
		// The template "<name> x<qty>" with quantity 3 gives the item's name followed by " x3".
		string title = format.Replace("<name>", BBBookController.instance.book.nameForGameID(gameID)).Replace("<qty>",""+quantity).Replace("<min>",""+min).Replace("<max>",""+max);
		
		label.setLabelContent(title);
		
	}
}
