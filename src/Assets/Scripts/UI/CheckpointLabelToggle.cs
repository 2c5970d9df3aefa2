/*
 * Watches the x scale of scaleThing and turns the labels of all child checkpoint markers off when
 * it drops below transitionScale, and back on when it rises above it.
 */
using UnityEngine;
using App42.ServiceApi.Json.Lib;

public class CheckpointLabelToggle : MonoBehaviour
{

	public GameObject scaleThing;
	public float lastScale = 1f;
	public float transitionScale = 2.25f;
	private bool labelsAreOn = true;

	public void Update()
	{
		// A change of 0.01 or less leaves lastScale as it was, so small steps add up until they
		// pass the threshold.
		if(Mathf.Abs(lastScale - scaleThing.transform.localScale.x) > 0.01f)
		{
			lastScale = scaleThing.transform.localScale.x;
			
			if(labelsAreOn == true && lastScale < transitionScale)
			{
				labelsAreOn = false;
				toggleLabels();
			}
			else
			if(labelsAreOn == false && lastScale > transitionScale)
			{
				labelsAreOn = true;
				toggleLabels();
			}
			
		}
		
		
	}
	
	private void toggleLabels()
	{
		
		
		foreach(Transform child in transform)
		{
			CheckpointMarker cpm = child.gameObject.GetComponent<CheckpointMarker>();
			
			cpm.activateLabel(labelsAreOn);
		}
	}

}
