/*
 * On the first click only, sends hidePacket to this object and grants one random trading card.
 */
using UnityEngine;

public class BBGetTradingCardAction: MonoBehaviour
{
	public bool didClick;

	private void OnClick ()
	{
		if (didClick) {
			return;
		}
		didClick = true;
		gameObject.SendMessage ("hidePacket", SendMessageOptions.DontRequireReceiver);
		BBTradingCardController.instance.gainRandomCard ();
	}
}
