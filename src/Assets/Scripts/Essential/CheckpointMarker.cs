/*
 * A clickable map marker for one named checkpoint. It shows itself only when its name is in the
 * supplied list and is not the last checked checkpoint, can be recolored, reskinned and switched
 * between full and quarter size, and toggles its label. Clicking it asks the master layout to
 * confirm a jump to that checkpoint.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class CheckpointMarker : MonoBehaviour
{

	public BBTextMesh label;
	public GameObject labelBack;
	
	public string checkpointName;
	
	public GameObject marker;
	
	public void setMarkerColor(Color theColor)
	{
		UISprite spriteComponent = marker.GetComponent<UISprite>();
		spriteComponent.color = theColor;
	}
	
	public void setMarkerName(string theName)
	{
		UISprite spriteComponent = marker.GetComponent<UISprite>();
		spriteComponent.spriteName = theName;
	}
	
	/// <summary>
	/// Reached through BroadcastMessage from the map panel. The last-checked test runs first, so
	/// that checkpoint stays hidden even when it is listed.
	/// </summary>
	private void updateDisplayWithList(List<string> checkpoints)
	{
		
		string lastChecked = BBConfigManager.instance.stringForKey("last checkpoint checked");
		
		if(checkpointName == lastChecked)
		{
			gameObject.SetActive(false);
			return;
		}
		
		if(checkpoints.Contains(checkpointName))
		{
			gameObject.SetActive(true);
			setMarkerColor(Color.white);			
			setMarkerName("youAreHereSquare.psd");
		}
		else
		{
			gameObject.SetActive(false);
		}
		
	}
	
	public void smallMarker()
	{
		transform.localScale = Vector3.one * 0.25f;
	}
	
	public void bigMarker()
	{
		transform.localScale = Vector3.one;
	}
		
	
	public void activateLabel(bool doActivate)
	{
		// Found lazily among direct children named "LabelBack"; if several match, the last one
		// wins.
		if(labelBack == null)
		{

			foreach(Transform child in transform)
			{
				
				if(child.name == "LabelBack")
				{
					labelBack = child.gameObject;
				}

			}

		}
		
		
		labelBack.SetActive(doActivate);
	
		label.gameObject.SetActive(doActivate);
		

	}

	public void assignCheckpoint(string newName)
	{
		checkpointName = newName;
		gameObject.name = "CP: "+newName;
		label.setContent(checkpointName);

	}
	
	public void OnClick()
	{
		BBMasterLayout.instance.goToCheckpointAreYouSure(this.checkpointName);
		

	}



}
