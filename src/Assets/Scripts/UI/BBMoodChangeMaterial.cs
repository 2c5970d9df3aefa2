/*
 * Swaps the renderer's material to the one listed for the new mood; when no mood string matches,
 * the first entry's material is used. The renderer defaults to this object's own MeshRenderer if
 * none is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBMoodChangeMaterial : MonoBehaviour
{

	public List<MoodMaterialData> moodData;
	public MeshRenderer targetMesh;
	
	
	void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBMoodDidChange");
		
		if(targetMesh == null)
		{
			targetMesh = gameObject.GetComponent<MeshRenderer>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {}
	
	
	public void BBMoodDidChange(string newMood)
	{
		if(targetMesh == null)
		{
			return;
		}
	
		
		foreach(MoodMaterialData moodMatData in moodData)
		{
			if(moodMatData.moodString == newMood)
			{
				
				targetMesh.material = moodMatData.moodMat;
				return;
			}
		
		}
		
		targetMesh.material = moodData[0].moodMat;
		
	}


}
