/*
 * Plays the trading-card menu tap sound each time this object is clicked.
 */
using UnityEngine;

public class BBPlayTradingCardMenuTapSound : MonoBehaviour {
	void OnClick() {
		BBSoundFX.instance.PlayTradingCardMenuTapSound();
	}
}
