/*
 * On click, moves one panel out and moves the other in from the completion callback of the
 * out-move.
 */
using UnityEngine;

public class BBButtonActionPanelSwap : MonoBehaviour {
	
	public BBPanelMover panelToMoveIn;
	public BBPanelMover panelToMoveOut;

	void OnClick()
	{
		panelToMoveOut.movePanelOut (() => {
			panelToMoveIn.movePanelIn();
		});
	}
}
