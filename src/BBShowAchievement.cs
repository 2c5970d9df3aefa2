using UnityEngine;

    public class BBShowAchievement : BBBelreLinPrefab
    {
        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            string achievementID = BBConfigManager.instance.stringForKey("achievement to show");

            if(achievementID == null || achievementID.Length == 0)
            {
                return;
            }

            BBMasterLayout.instance.startInjectionList();

                BBHashTable item1 = new BBHashTable();
                item1["type"] = "config";
                item1["configKey"] = "achievementTitle";
                item1["configValue"] = BBAchievementController.instance.titleForID(achievementID);
                BBMasterLayout.instance.addInjectionTag(item1);

                BBHashTable item2 = new BBHashTable();
                item2["type"] = "config";
                item2["configKey"] = "achievementSubtitle";
                item2["configValue"] = BBAchievementController.instance.descriptionForID(achievementID);
                BBMasterLayout.instance.addInjectionTag(item2);

                BBHashTable item3 = new BBHashTable();
                item3["type"] = "config";
                item3["configKey"] = "achievementId";
                item3["configValue"] = achievementID;
                BBMasterLayout.instance.addInjectionTag(item3);


                BBMasterLayout.instance.addInjectionTag("includeNamedSection","achievementGallery");

            BBMasterLayout.instance.injectTags();
        }

    }
