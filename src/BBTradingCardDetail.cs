/*
 * Reserves clearSpace of vertical room. When the link record has a cardID, it spawns that card
 * under this block's object with 1f, lowers it by half the space and asks it to deactivate its
 * collider.
 */
using UnityEngine;

public class BBTradingCardDetail : BBBelreLinPrefab {
    public float clearSpace = 100;

    public override float blockHeight() {
        return clearSpace;
    }

    public override void prefabShouldStart(BBHashTable linkRecord) {
        if(!linkRecord.ContainsKey("cardID")) return;

        string cardID = linkRecord["cardID"] as string;
        GameObject cardDetailArea = BBTradingCardController.instance.spawnCard(cardID, gameObject, 1f);
        Vector3 position = cardDetailArea.transform.localPosition;
        position.y = position.y - clearSpace /2;
        cardDetailArea.transform.localPosition = position;
        cardDetailArea.SendMessage("deactivateCollider", SendMessageOptions.DontRequireReceiver);
    }
}
