/*
 * Injects the title, description and id of one configured achievement as config tags, then
 * includes the achievementGallery section. If "achievement to show" is null or empty, it returns
 * before startInjectionList and nothing is injected. The three config tags are queued ahead of the
 * include tag.
 */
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

                BBHashTable titleTag = new BBHashTable();
                titleTag["type"] = "config";
                titleTag["configKey"] = "achievementTitle";
                // The title and description are looked up by the same id in the achievement
                // controller.
                titleTag["configValue"] = BBAchievementController.instance.titleForID(achievementID);
                BBMasterLayout.instance.addInjectionTag(titleTag);

                BBHashTable subtitleTag = new BBHashTable();
                subtitleTag["type"] = "config";
                subtitleTag["configKey"] = "achievementSubtitle";
                subtitleTag["configValue"] = BBAchievementController.instance.descriptionForID(achievementID);
                BBMasterLayout.instance.addInjectionTag(subtitleTag);

                BBHashTable idTag = new BBHashTable();
                idTag["type"] = "config";
                idTag["configKey"] = "achievementId";
                idTag["configValue"] = achievementID;
                BBMasterLayout.instance.addInjectionTag(idTag);


                BBMasterLayout.instance.addInjectionTag("includeNamedSection","achievementGallery");

            BBMasterLayout.instance.injectTags();
        }

    }
