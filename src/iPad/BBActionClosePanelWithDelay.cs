/*
 * On click, moves the target panel out, immediately when delay is zero or negative, otherwise
 * after delay seconds.
 */
using UnityEngine;

public class BBActionClosePanelWithDelay : MonoBehaviour
{
	public BBPanelMover targetPanel;
	public float delay;

	private void OnClick()
	{
		if (this.delay > 0.0f)
			base.Invoke("performAction", this.delay);
		else
			this.performAction();
	}

	private void performAction()
	{
		this.targetPanel.movePanelOut();
	}
}
