/*
 * Hides a panel by shrinking it to 0.001 scale and deactivating children, and restores it on
 * unsmashPanel; these are the messages BBPanelSlider and BBPopupper send. The panel crushes itself
 * once BBLateLoadHasCompleted is posted. When kidsToActivate is non-empty, only those objects are
 * toggled; otherwise every direct child is.
 */
using UnityEngine;

public class BBUIPanelCrusher : MonoBehaviour 
{
	public UIPanel clippingPanel;
	public GameObject[] kidsToActivate;
	public bool activateOnUnsmash = true;
	public bool deactivateOnSmash = true;
	public void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBLateLoadHasCompleted");
	}
	
	public void BBLateLoadHasCompleted()
	{
		smashPanel();
	}
	
	public void smash()
	{
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);
	}
	
	public void unsmash()
	{
		transform.localScale = Vector3.one;
		gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
	
	public void smashPanel()
	{
		smash();
		if(!deactivateOnSmash)
		{
			return;
		}
		if(kidsToActivate.Length > 0)
		{
			foreach(GameObject kid in kidsToActivate)
			{
				kid.SetActive(false);
			}
		}
		else
		{
			foreach(Transform kid in transform)
			{
				kid.gameObject.SetActive(false);
			}
		}
		gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
	
	public void unsmashPanel()
	{
		unsmash();
		if(!activateOnUnsmash)
		{
			return;
		}
		if(kidsToActivate.Length > 0)
		{
			foreach(GameObject kid in kidsToActivate)
			{
				kid.SetActive(true);
			}
		}
		else
		{
			foreach(Transform kid in transform)
			{
				kid.gameObject.SetActive(true);
			}
		}
		gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		// After reactivation, children receive ResetPosition and the clipping panel's clipRange x
		// is zeroed.
		gameObject.BroadcastMessage("ResetPosition",SendMessageOptions.DontRequireReceiver);
		if(clippingPanel != null)
		{
			Vector4 clipRange = clippingPanel.clipRange;
			clipRange.x = 0;
			clippingPanel.clipRange = clipRange;
		}
	}
}
