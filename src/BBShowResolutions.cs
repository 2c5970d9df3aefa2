/*
 * Lists the screen resolutions of at least 1024 by 600 as options and applies the one that is
 * pressed. Each option's label and notification are the same "WIDTHxHEIGHT" text. The press
 * handler splits that text back into numbers, sets the resolution while keeping the current
 * fullscreen state, and reloads the current section.
 */
using UnityEngine;

    public class BBShowResolutions : BBBelreLinPrefab
    {
        public bool showAllCheckpoints;

        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            BBNotificationServer.instance.addObserver(this.gameObject,"BBOptionBlockDidPress");

            BBMasterLayout.instance.startInjectionList();

            this.injectBreak();

            int shownCount = 0;

            Resolution[] resolutions = Screen.resolutions;

            // With no resolutions it returns before injectTags, so the break queued above is never
            // injected.
            if(resolutions.Length == 0)
            {
                return;
            }

            Debug.Log("resolutions!");


            for (int j = 0; j < resolutions.Length; j++)
            {
                // A resolution is dropped if either side is too small: 1280x720 stays, while
                // 800x600 and 1024x576 are skipped.
                if(resolutions[j].height < 600)
                {
                    continue;
                }

                if(resolutions[j].width < 1024)
                {
                    continue;
                }

                string resText = resolutions[j].width.ToString()+"x"+resolutions[j].height.ToString();

                this.insertOptionBlock(resText,resText);
                this.injectBreak();

                shownCount++;

                // shownCount only grows, so the noAutoScroll tag is added once, after the seventh
                // listed resolution.
                if(shownCount == 7)
                {
                    BBHashTable autoScrollTO = new BBHashTable();
                    autoScrollTO["type"] = "noAutoScroll";
                    BBMasterLayout.instance.addInjectionTag(autoScrollTO);
                }
            }

            BBMasterLayout.instance.injectTags();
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

            // "1280x720" splits on 'x' into "1280" and "720", which are parsed as width and
            // height.
            string[] dims = block.notificationMessage.Split("x"[0]);

            int width = int.Parse(dims[0]);
            int height = int.Parse(dims[1]);

            Debug.Log("Set Res: "+width+" / "+height);

            Screen.SetResolution(width,height,Screen.fullScreen);

            // Reloading the current section lays it out again after the change.
            BBMasterLayout.instance.loadSection(BBMasterLayout.instance.currentSectionID);
        }

    }
