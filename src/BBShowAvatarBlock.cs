/*
 * Shows the scene's avatar sprite while this block is on screen and hides it when the block moves
 * out. The sprite found at start is kept for blockWillMoveOut; if none was found, both steps do
 * nothing.
 */
using UnityEngine;

    public class BBShowAvatarBlock : BBBelreLinPrefab
    {
        private BBAvatarBodySprite theAvatarPanel;

        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            theAvatarPanel = FindObjectOfType(typeof(BBAvatarBodySprite)) as BBAvatarBodySprite;

            if(theAvatarPanel == null)
            {
                return;
            }

            theAvatarPanel.showAvatar();
        }

        public void blockWillMoveOut()
        {
            if(theAvatarPanel == null)
            {
                return;
            }

            theAvatarPanel.hideAvatar();
        }
    }
