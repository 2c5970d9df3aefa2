/*
 * Lists checkpoints as tappable entries. By default it takes the layout's checkpoint names,
 * skipping empty ones and the current jump-back checkpoint, and queues them as option blocks whose
 * press opens the checkpoint confirmation. With showAllCheckpoints it scans the book's master
 * table instead. It then adds a turnto link for each section holding a checkpoint block, with a
 * tap pause after every six. Both paths queue their tags between startInjectionList and
 * injectTags.
 */
using UnityEngine;
using System.Collections.Generic;

    public class BBShowCheckpoints : BBBelreLinPrefab
    {
        public bool showAllCheckpoints;

        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            if(showAllCheckpoints)
            {
                this.showAll();
                return;
            }

            BBNotificationServer.instance.addObserver(this.gameObject,"BBOptionBlockDidPress");



            BBMasterLayout.instance.startInjectionList();

            this.injectBreak();

            string currentCheckpoint = BBConfigManager.instance.stringForKey("jumpback checkpoint name");

            List<string> checkpoints = BBMasterLayout.instance.checkpoints();

            int i = 0;

            foreach(string checkpointName in checkpoints)
            {
                // Empty names and the checkpoint the player would jump back to are left out of the
                // list.
                if(checkpointName.Length == 0)
                {
                    continue;
                }

                if(checkpointName == currentCheckpoint)
                {
                    continue;
                }

                // The name serves as both label and notification, so the press handler receives
                // the checkpoint name.
                this.insertOptionBlock(checkpointName,checkpointName);
                this.injectBreak();

                i++;

                // i only grows, so the noAutoScroll tag is added once, after the seventh shown
                // checkpoint.
                if(i == 7)
                {
                    BBHashTable autoScrollTO = new BBHashTable();
                    autoScrollTO["type"] = "noAutoScroll";
                    BBMasterLayout.instance.addInjectionTag(autoScrollTO);
                }
            }

            BBMasterLayout.instance.injectTags();
        }


        public void showAll()
        {
            BBNotificationServer.instance.addObserver(this.gameObject,"BBOptionBlockDidPress");

            BBMasterLayout.instance.startInjectionList();

            this.injectBreak();

            // Counts the links left before the next "tap for more" pause.
            int turntosBeforePause = 6;

            string checkpointString = "THINGS:";


            string sectionText = "section";
            string typeText = "type";
            string valueText = "value";
            // The flat file format uses shorter keys: section keys start with "s_", a block's type
            // is under "t" and its value under "v".
            if (BBConfigManager.instance.boolForKey("belrelin flat file format") == true)
            {
                sectionText = "s_";
                typeText = "t";
                valueText = "v";
            }


            BBHashTable masterData = BBBookController.instance.book.masterTable;

            foreach (string key in masterData.Keys)
            {
                if (key.StartsWith(sectionText) == false)
                {
                    continue;
                }

                BBArrayList blocks = masterData[key] as BBArrayList;

                for (int i = 0; i < blocks.Count; i++)
                {
                    BBHashTable block = blocks[i] as BBHashTable;

                    // Only the first checkpoint block in a section is used; the break at the end
                    // of the loop moves on to the next section.
                    if ((block[typeText] as string) != "checkpoint")
                    {
                        continue;
                    }

                    // The link text is the checkpoint's value, and its target is the section id
                    // parsed from the table key.
                    this.insertTurnto(block[valueText] as string, this.sectionIDFromKey(key));
                    checkpointString += "\n" + block[valueText];
                    this.injectBreak();
                    turntosBeforePause--;

                    // After six links it queues "tap for more...", a wait for a tap and breaks,
                    // then resets the counter so the next pause comes after six more.
                    if(turntosBeforePause == 0)
                    {
                        this.injectText("tap for more...","rightTwoThirds");
                        this.injectBreak();
                        this.injectWaitForTap();
                        this.injectBreak();
                        turntosBeforePause = 6;
                    }
                    break;
                }
            }

            BBMasterLayout.instance.injectTags();
        }

        /// <summary>
        /// Splits the key on underscores and converts the second part: "section_12" and "s_12" both
        /// give 12.
        /// </summary>
        public int sectionIDFromKey(string key)
        {
            string[] keyParts = key.Split("_"[0]);
            return BBSystemHelper.intFromHashObject(keyParts[1]);
        }

        /// <summary>
        /// Builds a turnto tag whose value is a nested table holding the link text and the section
        /// id as a string.
        /// </summary>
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
            BBHashTable d = new BBHashTable();
            d["value"] = content;
            d["type"] = "dynamicOption";
            d["dynamicNotification"] = notification;
            BBMasterLayout.instance.addInjectionTag(d);

            BBNotificationServer.instance.addObserver(this.gameObject,notification);
        }

        public void BBOptionBlockDidPress(GameObject notificationObject)
        {
            BBOptionBlock block = notificationObject.GetComponent<BBOptionBlock>();
            BBMasterLayout.instance.goToCheckpointAreYouSure(block.notificationMessage);
        }

    }
