/*
 * Queues achievement IDs and shows them one at a time. Each popup takes its sprite and description
 * from the achievement controller, slides the panel in, and simulates a click on the panel five
 * seconds later. The dismissal callback pops the next ID, and an empty queue clears the showing
 * flag so a later request restarts the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class BBAchievementPopupController : MonoBehaviour
{
	public UISprite theSprite;
	public BBTextMeshWordWrap theText;
	public BBPanelMover thePanel;
	public float spriteScale = 0.5f;
	
	private List<string> achievementIDs = new List<string>();
	
	private bool showingAchievements;
		
	public void showAchievementWithID(string gameID)
	{
		
		
		achievementIDs.Add(gameID);
		
		Debug.Log("all game ids: "+achievementIDs.Count);
		
		// While one popup is showing, new IDs only wait in the queue until achievementWasDismissed
		// drains it.
		if(showingAchievements == true)
		{
			return;
		}
		
		popNextAchievement();

	}
	
	public void popNextAchievement()
	{
		if(achievementIDs.Count == 0)
		{
			showingAchievements = false;
			return;
		}
		
		showingAchievements = true;
		
		string popMeGameID = achievementIDs[0];
		
		achievementIDs.RemoveAt(0);
		
		theSprite.spriteName = BBAchievementController.instance.spriteNameForID(popMeGameID);
		theText.setContent(BBAchievementController.instance.descriptionForID(popMeGameID));
		theSprite.MakePixelPerfect(spriteScale);
		
		
		thePanel.movePanelIn();
		thePanel.StartCoroutine(unpopPanel(thePanel));
	}
	
	
	IEnumerator unpopPanel(BBPanelMover thePanel)
	{
		yield return new WaitForSeconds(5f); 
		
		
		
		thePanel.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		
		
		Debug.Log("moveing panel after timeout");
	}
	
	public void achievementWasDismissed()
	{
		Debug.Log("achievementWasDismissed!");
		popNextAchievement();

	}

}
