/*
 * Posts a configured link to the player's Facebook feed when an option is pressed. A press shows
 * the loading panel and shares straight away if the player is logged in. Otherwise it observes the
 * login result notifications and asks for a login, and FacebookDidLogin then shares. The share,
 * login and image callbacks all end in finish, which hides the panel and clears the press flag so
 * the option works again.
 */
using UnityEngine;

    public class BBSharePost : MonoBehaviour
    {
        private bool didPressOption;

        private void optionBlockDidPress()
        {
            Debug.Log("OPTION BLOCK PRESSED FOR SHARE POST");

            // The log runs on every press, but the flag drops repeat presses until finish clears
            // it.
            if(didPressOption == true)
            {
                return;
            }

            didPressOption = true;

            GameObject panel = GameObject.Find("FacebookLoadingPanel");

            // Without the panel the flag stays set, since finish also returns early when the panel
            // is missing.
            if(panel == null)
            {
                return;
            }

            panel.SendMessage("movePanelIn");

            BBNotificationServer.instance.postNotification("ChangeFacebookLoadingText",BBConfigManager.instance.stringForKey("please wait facebook"));


            if(CloudFacebookService.instance.facebookIsLoggedIn() == true)
            {
                Debug.Log("FACEBOOK IS LOGGED IN! GO AHEAD!");
                tryToSharePost();
            }
            else
            {
                Debug.Log("FACEBOOK IS NOT LOGGED IN! TRY TO LOG IN!");
                BBNotificationServer.instance.addObserver(this.gameObject,"FacebookDidLogin");
                BBNotificationServer.instance.addObserver(this.gameObject,"FacebookLoginDidFail");
                BBNotificationServer.instance.postNotification("TryFacebookLogin");
            }
        }

        public void tryToSharePost()
        {
            Debug.Log("Trying to share post");

            // All five post fields come from config, and the completion delegate calls finish.
            string link = BBConfigManager.instance.stringForKey("facebook wall post link url");
            string title = BBConfigManager.instance.stringForKey("facebook wall post title");
            string linkCaption = BBConfigManager.instance.stringForKey("facebook wall post link caption");
            string content = BBConfigManager.instance.stringForKey("facebook wall post content");
            string imageURL = BBConfigManager.instance.stringForKey("facebook wall post image url");

            CloudFacebookService.postToUserFeed(link,
                                                title,
                                                linkCaption,
                                                content,
                                                imageURL,
                                                delegate()
                                                {
                                                    Debug.Log("i guess that worked?");
                                                    finish();
                                                });
        }

        public void FacebookDidLogin()
        {
            Debug.Log("THIS IS WORKING!");
            tryToSharePost();
        }

        public void FacebookLoginDidFail()
        {
            Debug.Log("FAIL");
            finish();
        }

        public void finish()
        {
            GameObject panel = GameObject.Find("FacebookLoadingPanel");

            if(panel == null)
            {
                return;
            }

            panel.SendMessage("movePanelOut");

            // The flag is cleared only after the panel has been found and told to move out.
            didPressOption = false;
        }

        public void imageDidSucceed()
        {
            Debug.Log("Success!");
            // Logs a Social analytics event and tells option blocks to move out before hiding the
            // panel.
            CloudServices.logEvent("Social","Facebook Avatar Share");

            BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
            finish();
        }

        public void imageDidFail()
        {
            Debug.Log("Fail!");
            finish();
        }
    }
