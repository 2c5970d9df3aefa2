/*
 * Lists the player's Facebook friends as tappable option blocks and records the chosen friend for
 * a card trade. prefabShouldStart finds the FacebookLogin object and queues one option per friend;
 * each option's notification is the friend's id, and this object observes each id. On a press, the
 * handler maps the id back to a name through the same cached friend list. It stores both through
 * pickupConfig tags on the character, then loads the trade confirmation section.
 */
using UnityEngine;


    public class BBSelectFacebookFriend : BBBelreLinPrefab
    {
        public bool showAllCheckpoints;
        private FacebookLogin facebook;

            public override void prefabShouldStart(BBHashTable linkRecord)
            {
                BBNotificationServer.instance.addObserver(this.gameObject,"BBOptionBlockDidPress");

                // The first FacebookLogin found in the scene is kept for nameForID; if none is
                // found, an error line is shown instead of the list.
                facebook = FindObjectOfType(typeof(FacebookLogin)) as FacebookLogin;

                BBMasterLayout.instance.startInjectionList();
                this.injectBreak();

                if(facebook == null)
                {
                    this.injectText("There has been an error, try again later.","fullwidth");
                }
                else
                {
                    // With an empty friend list, the tags queued so far are injected and the
                    // no-friends section is loaded.
                    if(facebook.friendsList.Count == 0)
                    {
                        BBMasterLayout.instance.injectTags();
                        BBMasterLayout.instance.loadSectionWithName("facebooknofriends");
                    }

                    int i = 0;

                    foreach(BBHashTable friendData in facebook.friendsList)
                    {
                        this.insertOptionBlock(friendData["name"] as string,friendData["id"] as string);
                        this.injectBreak();

                        i++;

                        // i only grows, so the noAutoScroll tag is added exactly once, after the
                        // seventh friend.
                        if(i == 7)
                        {
                            BBHashTable autoScrollTO = new BBHashTable();
                            autoScrollTO["type"] = "noAutoScroll";
                            BBMasterLayout.instance.addInjectionTag(autoScrollTO);
                        }
                    }
                }

                BBMasterLayout.instance.injectTags();
            }

            /// <summary>
            /// Builds a turnto tag whose value is a nested table holding the link text and the
            /// section id as a string.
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

            /// <summary>
            /// The option tag carries its notification name. The three tags after it set the blue
            /// gradient and white font for that option. The observer on the same name lets the
            /// press reach this object.
            /// </summary>
            public void insertOptionBlock(string content, string notification)
            {
                BBHashTable option = new BBHashTable();
                option["value"] = content;
                option["type"] = "dynamicOption";
                option["dynamicNotification"] = notification;
                BBMasterLayout.instance.addInjectionTag(option);
                BBMasterLayout.instance.addInjectionTag("gradientUpper","faceblue");
                BBMasterLayout.instance.addInjectionTag("gradientLower","faceblue");
                BBMasterLayout.instance.addInjectionTag("fontColor","white");

                BBNotificationServer.instance.addObserver(this.gameObject,notification);
            }

            /// <summary>
            /// Searches the friends in order and returns the first name whose id matches, or null
            /// if none does.
            /// </summary>
            public string nameForID(string fbID)
            {
				foreach(BBHashTable friendData in facebook.friendsList)
				{
					string friendId = friendData["id"] as string;

					if(friendId == fbID)
					{
						return friendData["name"] as string;
					}
				}

                return null;
			}

            public void BBOptionBlockDidPress(GameObject notificationObject)
            {
                // The pressed block's notificationMessage holds the friend id that was set as
                // dynamicNotification.
                BBOptionBlock block = notificationObject.GetComponent<BBOptionBlock>();

                Debug.Log("DID PRESS: "+block.notificationMessage);

                string personToTrade = nameForID(block.notificationMessage);

                //when we specify a card to share, just set the facebook things here
                BBHashTable personRecord = new BBHashTable();
                personRecord["configKey"] = "card person to trade";
                personRecord["configValue"] = personToTrade;
                personRecord["type"] = "pickupConfig";
                // The name record is applied before the id record, and the confirmation section
                // loads only after both are applied.
                BBGameController.instance.character.applyTag(personRecord);

                BBHashTable facebookIDRecord = new BBHashTable();
                facebookIDRecord["configKey"] = "card fb id to trade";
                facebookIDRecord["configValue"] = block.notificationMessage;
                facebookIDRecord["type"] = "pickupConfig";
                BBGameController.instance.character.applyTag(facebookIDRecord);

                BBMasterLayout.instance.loadSectionWithName("tradecardareyousure");
            }

    }
