/*
 * Shows one achievement card face up or face down and, when a face-up card is clicked, opens the
 * "showachievement" section for it. setAchievementID gets the icon sprite and the title from
 * BBAchievementController by ID. setAlternateID instead uses the ID itself as the card's sprite
 * name. Both setters set hasAchieved, and achievementCardWasClicked acts only when it is true.
 */
using UnityEngine;

public class BBAchievementCard : MonoBehaviour
{
	
	public string achievementID;
	public string cardFrontName = string.Empty;
	public string cardBackName = string.Empty;
	
	public int achievementNumber = 1;
	
	public UISprite card;
	public UISprite achievementIcon;
	
	public BBTextMesh description;
	public BBTextMesh number; 
	public bool hasAchieved;
	
	public void  setAchievementID( string newID, int index, bool hasIt  )
	{
	   achievementID = 	newID;
	   achievementNumber = 	index;
	   
	   hasAchieved = hasIt;
	   
	   number.setContent(achievementNumber.ToString());
	   
	   if (hasAchieved)
	   {
	      Debug.Log("AchivementSprite: "+BBAchievementController.instance.spriteNameForID(achievementID));

		 // The ".png" suffix is stripped, so a controller value such as "star.png" becomes the
		 // sprite name "star".
		 string spritename = 	BBAchievementController.instance.spriteNameForID(achievementID).Replace(".png",string.Empty);
	       
	       achievementIcon.spriteName = spritename ;
	       // MakePixelPerfect resizes the icon to the new sprite's own size, so icons of different
	       // sizes don't stretch.
	       achievementIcon.MakePixelPerfect();
	       
	       card.spriteName = cardFrontName;
	       number.theMesh.color = Color.black;
	       
	       description.setContent(BBAchievementController.instance.titleForID(achievementID));
	       
	   }else
	   {
	       
	       card.spriteName = cardBackName;
	       
	       // A face-down card hides the icon and the description, and nothing in this class turns
	       // them back on.
	       achievementIcon.gameObject.SetActive(false);
	       number.theMesh.color = Color.white;
	       
	       description.gameObject.SetActive(false);
	   }
	}
	
	public void  setAlternateID( string newID, bool hasIt )
	{
	   achievementID = 	newID;
	   hasAchieved = hasIt;
	   
	   number.setContent( string.Empty );
	   
	   if (hasAchieved)
	   {
	       achievementIcon.spriteName = newID ;
	       achievementIcon.MakePixelPerfect();
	       
	       
	       achievementIcon.gameObject.SetActive(false);
	       
	       card.spriteName = cardFrontName;
	       // This second assignment replaces cardFrontName, so the card face ends up showing the
	       // sprite named by newID while the icon stays hidden.
	       card.spriteName = newID;
	       number.theMesh.color = Color.black;
	       
	       description.setContent(string.Empty);
	       
	   }else
	   {
	       
	       card.spriteName = cardBackName;
	       
	       achievementIcon.gameObject.SetActive(false);
	       number.theMesh.color = Color.white;
	       
	       description.gameObject.SetActive(false);
	   }
	}
	
	public void achievementCardWasClicked()
	{
		if (hasAchieved)
		{
			BBHashTable gameConfigAdd = new BBHashTable();
			// The ID goes into the game config under this key before the section loads.
			gameConfigAdd["achievement to show"] = achievementID;
				
			BBConfigManager.instance.addGameConfigEntries(gameConfigAdd);
			
			BBMasterLayout.instance.loadSectionWithName("showachievement");
		}
	}
	
	
}
