/*
 * Shows a gallery card face up or face down depending on whether its achievement is held. It also
 * handles clicks on cards that are held. setGalleryID counts the card as held in test mode or when
 * its book record has "autoAcquired". setGallerySprite moves the sprite to whichever atlas in
 * gallAtlasList contains the wanted name. Clicking a held card either posts "openGalleryImage" or
 * loads the section number stored in its record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BBGalleryCard : MonoBehaviour
{
	public string achievementID;
	public int achievementNumber =1;
		
	public UISprite card;

	public string cardFrontName = String.Empty;
	public string cardBackName = String.Empty;
	

	public List<UIAtlas> gallAtlasList;

	public bool launchImage;

	public bool hasAchieved;
	
	public void setGalleryID(string newID , bool hasIt)
	{
		achievementID = newID;
		hasAchieved = hasIt;

		if(GalleryPanel.instance.testMode)
			hasAchieved = true;

		BBHashTable galleryRecord = BBBookController.instance.book.gameObjectWithID(achievementID);
		if(galleryRecord.ContainsKey("autoAcquired"))
		{
			hasAchieved = true;
		}


		if(hasAchieved == true)
		{
			setGallerySprite(card,newID);
		}
		else
		{
			setGallerySprite(card,cardBackName);
		}
	}

	public void setGallerySprite(UISprite sprObj ,string sprStr)
	{
		// If no listed atlas has the name either, it is still set on the current atlas.
		if(sprObj.atlas.GetSprite(sprStr) == null)
		{

			foreach(UIAtlas atlas in gallAtlasList)
			{
				if(atlas.GetSprite(sprStr) != null)
				{
					sprObj.atlas = atlas;
					sprObj.spriteName =sprStr; 
					return;
				}
				
			}
		}
		
		sprObj.spriteName = sprStr;
	}

	public void achievementCardWasClicked()
	{
		if(hasAchieved == true)
		{
			if(launchImage == true)
			{
				BBNotificationServer.instance.postNotification("openGalleryImage",achievementID);
			}
			else
			{
				BBHashTable gameObj = BBBookController.instance.book.gameObjectWithID(achievementID);
				BBMasterLayout.instance.loadSection(int.Parse(gameObj["section"].ToString()));
			}
		}
	}
}
