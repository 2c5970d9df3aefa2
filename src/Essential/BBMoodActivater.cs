/*
 * On a mood change, sets all targets active or inactive as the first matching mood entry says. If
 * no entry matches, all targets are activated; an empty target list skips the work.
 */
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

		foreach(MoodActive moodActive in moodActiveData)
		{
			if(moodActive.moodString == newMood)
			{
				foreach(GameObject target in targetList)
				{
					target.SetActive(moodActive.isActive); 
					
				}
				
				return;
			}
		
		}
		
		foreach(GameObject target in targetList)
		{
			target.SetActive(true);
		}
	}


	
}
