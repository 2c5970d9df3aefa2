/*
 * Builds a fresh map instance each time the panel moves in, broadcasts the checkpoint list to its
 * markers and asks the you-are-here marker to update. Moving out destroys that instance.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;

public class MapPanel : MonoBehaviour
{
	

	public GameObject checkpointRoot;
	public GameObject checkpointPrefab;
	public GameObject mapPrefab;

	public BBMapScale mapScale;

	
	public void panelWillMoveIn()
	{
		GameObject mapInstance = NGUITools.AddChild(gameObject,mapPrefab);
		mapInstance.SetActive(true);
		mapScale = mapInstance.GetComponent<BBMapScale>();
		
		List<string> checkpoints = BBMasterLayout.instance.checkpoints();
		// The broadcast reaches the map object and all its descendants, so each checkpoint marker
		// sets its own visibility.
		mapScale.BroadcastMessage("updateDisplayWithList", checkpoints, SendMessageOptions.DontRequireReceiver);
		
		mapScale.BroadcastMessage("updateYouAreHere", SendMessageOptions.DontRequireReceiver);
		
		return;
	
	}
		

	public void panelWillMoveOut()
	{
		Debug.Log("trading card panel will move out");
	}
	
	public void panelDidMoveOut()
	{
		Debug.Log("trading card panel did move out");
		
		Destroy(mapScale.gameObject);
		mapScale = null;
		
	}

	public void panelDidMoveIn()
	{
		Debug.Log("trading card panel did move in");
	}

}
