/*
 * Uploads a captured avatar image to the player's Facebook photos, moving two named UI panels
 * through the steps. A press shows the loading panel and, half a second later, asks
 * FacebookAvatarImage to take an image, passing this object. textureDidEncode keeps the bytes,
 * swaps the loading panel for the share panel filled with the wall text, and then listens for
 * BBShareAvatarOnWall. That handler swaps back to the loading panel and posts the JPEG, logging in
 * first through notifications if needed. The upload result, a failed login and a failed image all
 * end in finish and load a good or bad result section.
 */
using UnityEngine;

    public class BBShareAvatar : MonoBehaviour
    {
        public GameObject renderingObject;
        /// <summary>
        /// Set only in textureDidEncode and read by tryToPostJPEG, so an upload uses whatever bytes
        /// the last encode supplied.
        /// </summary>
        private byte[] imageBytes;

        /// <summary>
        /// Never cleared here, so one instance posts to the wall at most once.
        /// </summary>
        private bool didPostToWall;

        /// <summary>
        /// Set before the panel lookup and never cleared here, so even a press that finds no panel
        /// blocks every later press.
        /// </summary>
        private bool didPressOption;

        private void optionBlockDidPress()
        {
            if(didPressOption == true)
            {
                return;
            }

            didPressOption = true;

            Debug.Log("OPTION BLOCK PRESSED FOR SHARE AVATAR");

            GameObject panel = GameObject.Find("FacebookLoadingPanel");

            if(panel == null)
            {
                return;
            }

            panel.SendMessage("movePanelIn");

            BBNotificationServer.instance.postNotification("ChangeFacebookLoadingText",BBConfigManager.instance.stringForKey("please wait facebook"));


            // The capture request waits 0.5 seconds after the loading panel starts moving in.
            BBAnimationHelper.playAfterDelay(this, 0.5f,delegate(){

                FacebookAvatarImage avatarImage = FindObjectOfType(typeof(FacebookAvatarImage)) as FacebookAvatarImage;

                if(avatarImage == null)
                {
                    return;
                }

                avatarImage.takeImage(this.gameObject);

            });
        }

        /// <summary>
        /// Sends the same capture request as the press does, without the delay and without the
        /// loading panel.
        /// </summary>
        public void tryToTakeImage()
        {
            FacebookAvatarImage avatarImage = FindObjectOfType(typeof(FacebookAvatarImage)) as FacebookAvatarImage;

            if(avatarImage == null)
            {
                return;
            }

            avatarImage.takeImage(this.gameObject);
        }

        /// <summary>
        /// Reached after a TryFacebookLogin request succeeds; it posts the bytes kept from
        /// textureDidEncode.
        /// </summary>
        public void FacebookDidLogin()
        {
            Debug.Log("THIS IS WORKING!");

            tryToPostJPEG(imageBytes);
        }

        public void FacebookLoginDidFail()
        {
            Debug.Log("FAIL");
            finish();

            BBMasterLayout.instance.loadSectionWithName("facebookavatarbad");
        }

        /// <summary>
        /// Tells option blocks to move out and slides the loading panel away.
        /// </summary>
        public void finish()
        {
            GameObject panel = GameObject.Find("FacebookLoadingPanel");
            BBNotificationServer.instance.postNotification("OptionBlockShouldMoveOut");
            panel.SendMessage("movePanelOut");
        }

        public void textureDidEncode(byte[] contents)
        {
            imageBytes = contents;

            GameObject panel = GameObject.Find("FacebookLoadingPanel");

            if(panel == null)
            {
                return;
            }

            BBPanelMover mover = panel.GetComponent<BBPanelMover>();

            string content = BBConfigManager.instance.stringForKey("facebook wall post content");
            // <playerName> in the wall text is replaced with the character's player name.
            content = content.Replace("<playerName>",BBGameController.instance.character.playerName);

            GameObject theOtherPanel = GameObject.Find("AvatarSharePanel");
            BBTextSetter textSetter = theOtherPanel.GetComponent<BBTextSetter>();

            textSetter.setContent(content);

            // The observer is added, and the share panel moves in, only once the loading panel's
            // move-out callback runs.
            System.Action after = delegate()
            {
                BBNotificationServer.instance.addObserver(this.gameObject,"BBShareAvatarOnWall");
                theOtherPanel.SendMessage("movePanelIn");
            };

            mover.movePanelOut(after);
        }

        public void BBShareAvatarOnWall()
        {
            if(didPostToWall == true)
            {
                return;
            }

            didPostToWall = true;

            GameObject panelOut = GameObject.Find("AvatarSharePanel");
            BBPanelMover mover = panelOut.GetComponent<BBPanelMover>();

            GameObject theOtherPanel = GameObject.Find("FacebookLoadingPanel");

            System.Action after = delegate()
            {
                theOtherPanel.SendMessage("movePanelIn");
            };

            mover.movePanelOut(after);

            BBNotificationServer.instance.postNotification("ChangeFacebookLoadingText",BBConfigManager.instance.stringForKey("please wait facebook upload photo"));

            // When already logged in it posts at once. Otherwise it subscribes to both login
            // outcomes and posts TryFacebookLogin, and continues in FacebookDidLogin or
            // FacebookLoginDidFail.
            if(CloudFacebookService.instance.facebookIsLoggedIn() == true)
            {
                tryToPostJPEG(imageBytes);
            }
            else
            {
                BBNotificationServer.instance.addObserver(this.gameObject,"FacebookDidLogin");
                BBNotificationServer.instance.addObserver(this.gameObject,"FacebookLoginDidFail");
                BBNotificationServer.instance.postNotification("TryFacebookLogin");
            }
        }

        public void imageDidFail()
        {
            Debug.Log("Fail!");
            finish();

            BBMasterLayout.instance.loadSectionWithName("facebookavatarbad");
        }

        /// <summary>
        /// The bytes go in form field "source" as image.jpg with type image/jpeg. The message is
        /// the wall text plus a newline and the configured link URL, and the form is POSTed to the
        /// Graph API path /me/photos.
        /// </summary>
        public void tryToPostJPEG(byte[] contents)
        {
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData("source", contents, "image.jpg","image/jpeg");

            string content = BBConfigManager.instance.stringForKey("facebook wall post content");
            content = content.Replace("<playerName>",BBGameController.instance.character.playerName);

            string linkUrl = BBConfigManager.instance.stringForKey("facebook wall post link url");

            content += "\n"+linkUrl;

            wwwForm.AddField("message", content);

            string path = "/me/photos";

            FB.API(path,Facebook.HttpMethod.POST,jpegCallback,wwwForm);
        }

        /// <summary>
        /// finish runs first in both cases. A non-null Error loads the bad section; otherwise the
        /// good section loads.
        /// </summary>
        private void jpegCallback(FBResult result)
        {
            finish();

            if(result.Error != null)
            {
                Debug.Log("result:"+result.Error);
                BBMasterLayout.instance.loadSectionWithName("facebookavatarbad");
            }
            else
            {
                Debug.Log("result:"+result.Text);
                BBMasterLayout.instance.loadSectionWithName("facebookavatargood");
            }
        }
    }
