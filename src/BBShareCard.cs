/*
 * Shows the card chosen for trading and sends option presses on to the checkpoint confirmation.
 * prefabShouldStart observes BBOptionBlockDidPress, then queues a break and a line naming the card
 * from config. insertTurnto and insertOptionBlock queue turnto and dynamic-option tags, and they
 * only appear if they are called between startInjectionList and injectTags.
 */
using UnityEngine;

    public class BBShareCard : BBBelreLinPrefab
    {
            public override void prefabShouldStart(BBHashTable linkRecord)
            {
                BBNotificationServer.instance.addObserver(this.gameObject,"BBOptionBlockDidPress");

                BBMasterLayout.instance.startInjectionList();
                this.injectBreak();

                string currentCard = BBConfigManager.instance.stringForKey("card to trade");

                // The config value is appended directly after the colon, with no space between.
                this.injectText("Card to trade:"+currentCard,string.Empty);

                BBMasterLayout.instance.injectTags();
            }

            public void insertTurnto(string content, int sectionID)
            {
                BBHashTable subblock = new BBHashTable();
                subblock["link"] = content;
                subblock["sectionID"] = sectionID.ToString();

                BBHashTable block = new BBHashTable();
                block["value"] = subblock;
                block["type"] = "turnto";
                BBMasterLayout.instance.addInjectionTag(block);
            }

            public void insertOptionBlock(string content, string notification)
            {
                BBHashTable option = new BBHashTable();
                option["value"] = content;
                option["type"] = "dynamicOption";
                option["dynamicNotification"] = notification;
                BBMasterLayout.instance.addInjectionTag(option);

                // The observer uses the same name as the option's notification, so a press on that
                // option reaches this object.
                BBNotificationServer.instance.addObserver(this.gameObject,notification);
            }

            public void BBOptionBlockDidPress(GameObject notificationObject)
            {
                BBOptionBlock block = notificationObject.GetComponent<BBOptionBlock>();
                // The pressed block's notificationMessage is handed to the checkpoint confirmation
                // unchanged.
                BBMasterLayout.instance.goToCheckpointAreYouSure(block.notificationMessage);
            }

    }
