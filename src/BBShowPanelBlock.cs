/*
 * Slides a scene panel, named by the link record's value, in while this block shows and out when
 * the block leaves. After moving in, the panel is sent this block's parent transform through
 * setPanelPosition, which the panel is not required to handle. If no object has that name, both
 * steps do nothing.
 */
using UnityEngine;

    public class BBShowPanelBlock : BBBelreLinPrefab
    {
        private GameObject thePanel;
        private string thePanelName;

        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            thePanelName = linkRecord["value"] as string;
            thePanel = GameObject.Find(thePanelName);

            if(thePanel == null)
            {
                return;
            }

            thePanel.SendMessage("movePanelIn");

            thePanel.SendMessage("setPanelPosition",transform.parent,SendMessageOptions.DontRequireReceiver);
        }

        public void blockWillMoveOut()
        {
            if(thePanel == null)
            {
                return;
            }

            thePanel.SendMessage("movePanelOut");
        }
    }
