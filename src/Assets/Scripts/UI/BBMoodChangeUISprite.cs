/*
 * Sets the sprite's name to the entry matching the new mood, or to the first entry's sprite name
 * when no mood string matches. The target defaults to this object's own UISprite if none is
 * assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBMoodChangeUISprite : MonoBehaviour
{

	public List<MoodUIData> moodData;
	public UISprite targetSprite;
	
	
	void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBMoodDidChange");
		
		if(targetSprite == null)
		{
			targetSprite = gameObject.GetComponent<UISprite>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {}
	
	
	public void BBMoodDidChange(string newMood)
	{
		if(targetSprite == null)
		{
			return;
		}
	
		
		foreach(MoodUIData moodUIMat in moodData)
		{
			if(moodUIMat.moodString == newMood)
			{
				targetSprite.spriteName = moodUIMat.spriteString;
				return;
			}
		
		}
		
		targetSprite.spriteName = moodData[0].spriteString;
		
	}


}
