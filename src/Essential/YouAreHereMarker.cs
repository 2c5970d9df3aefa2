/*
 * Moves this marker to the checkpoint at the head of the master layout's list and asks its
 * ancestors to pan there. With no checkpoints or an empty first name it sits on the home marker,
 * which is turned green with a round sprite. An unmatched name also falls back to home, but
 * without restyling it.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class YouAreHereMarker : MonoBehaviour
{


	public CheckpointMarker homeMarker;
	public CheckpointMarker[] allMarkers;

	public void updateYouAreHere()
	{
		if(BBGameController.instance.character == null)
		{
			// Retries every half second until a character exists.
			Invoke("updateYouAreHere", 0.5f);
			return;
		}

		List<string> checkpoints = BBMasterLayout.instance.checkpoints();

		if(checkpoints.Count == 0)
		{
			transform.localPosition = homeMarker.gameObject.transform.localPosition;
			
			homeMarker.setMarkerColor(Color.green);
			homeMarker.setMarkerName("youAreHereRound.psd");
			
			SendMessageUpwards("panTo", homeMarker.gameObject,SendMessageOptions.DontRequireReceiver);
			
			return;
		}
		
		// Only the first entry in the list counts as the current position.
		string curCheckpointName = checkpoints[0];
		
		if(curCheckpointName == null || curCheckpointName.Length == 0)
		{
			transform.localPosition = homeMarker.gameObject.transform.localPosition;
			
			homeMarker.setMarkerColor(Color.green);
			homeMarker.setMarkerName("youAreHereRound.psd");
			
			SendMessageUpwards("panTo", homeMarker.gameObject,SendMessageOptions.DontRequireReceiver);
			
			return;

		}
		
		

		
		// Markers are matched by checkpointName, and the first match wins.
		for(int i = 0; i < allMarkers.Length; i++)
		{
			if(allMarkers[i].checkpointName == curCheckpointName)
			{
				transform.localPosition = allMarkers[i].gameObject.transform.localPosition;
				

						
				SendMessageUpwards("panTo", allMarkers[i].gameObject,SendMessageOptions.DontRequireReceiver);
				
				return;
			}
		}
		
		transform.localPosition = new Vector3(homeMarker.gameObject.transform.localPosition.x,homeMarker.gameObject.transform.localPosition.y,homeMarker.gameObject.transform.localPosition.z);
		
		SendMessageUpwards("panTo", homeMarker.gameObject,SendMessageOptions.DontRequireReceiver);
	}

	

}
