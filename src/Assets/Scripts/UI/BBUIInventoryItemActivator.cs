/*
 * Shows a widget only while the character holds at least one of gameID, checked each time the
 * panel appears. The edit-mode gizmo hook also lets setName and setDepth act as one-shot inspector
 * buttons.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BBUIInventoryItemActivator : MonoBehaviour 
{
	UIWidget widget;
	public string gameID;
	public bool setDepth;
	public int depth = 55;
	public bool setName;
	
	void OnDrawGizmos()
	{
		if(setName)
		{
			// Copies the last two characters of the object name over the last two of gameID, e.g.
			// name Slot07 and gameID potion01 give potion07.
			string nameSuffix = name.Substring(name.Length - 2);
			gameID = gameID.Substring(0,gameID.Length - 2) + nameSuffix;
			setName = false;
		}
		if(!setDepth)
		{
			return;
		}
		if(widget == null)
		{
			widget = GetComponent<UIWidget>();
		}
		widget.depth = depth;
		setDepth = false;
	}
	
	void panelWillAppear()
	{
		if(widget == null)
		{
			widget = GetComponent<UIWidget>();
		}
		if(BBGameController.instance.character.inventoryItemQuantity(gameID) > 0)
		{
			widget.enabled = true;
		}
		else
		{
			widget.enabled = false;
		}
	}
}
