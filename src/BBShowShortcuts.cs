/*
 * Lists the layout's shortcuts as option blocks and sends a pressed one to the shortcut
 * confirmation. Each shortcut is a string array whose first entry is the notification name and
 * whose second is the label. The press handler passes on both the block's notification message and
 * its displayed label text.
 */
using UnityEngine;
using System.Collections.Generic;

    public class BBShowShortcuts : BBBelreLinPrefab
    {
        public bool showAllCheckpoints;

        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            BBNotificationServer.instance.addObserver(this.gameObject,"BBOptionBlockDidPress");

            BBMasterLayout.instance.startInjectionList();

            this.injectBreak();

            List<string[]> shortcuts = BBMasterLayout.instance.shortcuts();

            int i = 0;

            foreach(string[] shortcutData in shortcuts)
            {
                // Empty arrays are skipped; any other array is read at indexes 0 and 1.
                if(shortcutData.Length == 0)
                {
                    continue;
                }

                this.insertOptionBlock(shortcutData);
                this.injectBreak();

                i++;

                // i only grows, so the noAutoScroll tag is added once, after the seventh shortcut.
                if(i == 7)
                {
                    BBHashTable autoScrollTO = new BBHashTable();
                    autoScrollTO["type"] = "noAutoScroll";
                    BBMasterLayout.instance.addInjectionTag(autoScrollTO);
                }
            }

            BBMasterLayout.instance.injectTags();
        }

        /// <summary>
        /// Splits the key on underscores and converts the second part: "section_5" gives 5.
        /// </summary>
        public int sectionIDFromKey(string key)
        {
            string[] keyParts = key.Split("_"[0]);
            return BBSystemHelper.intFromHashObject(keyParts[1]);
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

        /// <summary>
        /// Index 1 becomes the option's label and index 0 its notification; this object observes
        /// the same index 0 name.
        /// </summary>
        public void insertOptionBlock(string[] shortcutData)
        {
            BBHashTable d = new BBHashTable();
            d["value"] = shortcutData[1];
            d["type"] = "dynamicOption";
            d["dynamicNotification"] = shortcutData[0];
            BBMasterLayout.instance.addInjectionTag(d);

            BBNotificationServer.instance.addObserver(this.gameObject,shortcutData[0]);
        }

        public void BBOptionBlockDidPress(GameObject notificationObject)
        {
            BBOptionBlock block = notificationObject.GetComponent<BBOptionBlock>();
            // The label text is read from the pressed block's text mesh, so the confirmation gets
            // the text the player saw.
            BBMasterLayout.instance.goToShortcutAreYouSure(block.notificationMessage,block.label.theMesh.text);
        }

    }
