using UnityEngine;
using System.Collections.Generic;

public class BBMoodActivater : MonoBehaviour
{

	public List<MoodActive> moodActiveData;
	public List<GameObject> targetList;
	
	// Use this for initialization
	void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBMoodDidChange");
	}
	
	// Update is called once per frame
	void Update () {}
	
	
	public void BBMoodDidChange(string newMood)
	{
		if(targetList.Count == 0)
		{
			return;
		}

		foreach(MoodActive md in moodActiveData)
		{
			if(md.moodString == newMood)
			{
				foreach(GameObject t in targetList)
				{
					t.SetActive(md.isActive); 
					
				}
				
				return;
			}
		
		}
		
		foreach(GameObject t in targetList)
		{
			t.SetActive(true);
		}
	}


	
}
