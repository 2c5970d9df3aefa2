/*
 * Static helpers that move UI panels in or out by sending movePanelIn or movePanelOut to a
 * GameObject found by name, or to every BBPanelMover currently showing.
 */
using UnityEngine;

public class BBPanelController : MonoBehaviour
{
	public static void moveInOptions ()
	{
		moveInPanelWithName ("CrimeWatchPanel");
	}
	
	public static void moveOutAllPanels ()
	{
		// FindObjectsOfType returns only active objects, so inactive panels are not asked to move
		// out.
		BBPanelMover[] foundObjects = FindObjectsOfType (typeof(BBPanelMover)) as BBPanelMover[];
		foreach (BBPanelMover thePanel in foundObjects) {
			if (thePanel.panelIsShowing) {
				thePanel.SendMessage ("movePanelOut", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public static void moveInPanelWithName (string name)
	{
		GameObject thePanel = GameObject.Find (name);
		if (thePanel != null) {
			thePanel.SendMessage ("movePanelIn", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public static void moveOutPanelWithName (string name)
	{
		GameObject thePanel = GameObject.Find (name);
		if (thePanel != null) {
			thePanel.SendMessage ("movePanelOut", SendMessageOptions.DontRequireReceiver);
		}
	}
}
