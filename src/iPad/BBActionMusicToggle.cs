/*
 * Cycles a three-state music setting stored in PlayerPrefs under BBMusicOn: 1 is on and is the
 * default when unset, 2 is low, and any other value is off. Each click advances on, low, off, then
 * on again, saves the value, shows the matching sprite and notifies the sound effects.
 * updateDisplay rebuilds the sprites from the stored value.
 */
using UnityEngine;

public class BBActionMusicToggle : MonoBehaviour
{
	public BBTextMesh theText;
	public GameObject musicOnSprite;
	public GameObject musicLowSprite;
	public GameObject musicOffSprite;

	public void updateDisplay()
	{
		this.theText.setContent(" ");

		Debug.Log("ENABLED!!!");

		// Hide all three first so exactly one is active afterwards.
		this.musicOnSprite.SetActive(false);
		this.musicOffSprite.SetActive(false);
		this.musicLowSprite.SetActive(false);

		// now the ON SPRITE
		if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1)
		{
			this.musicOnSprite.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2)
		{			
			this.musicLowSprite.SetActive(true);
		}
		else
		{			
			this.musicOffSprite.SetActive(true);
		}
	}

	private void OnClick()
	{
		// For example, a stored 2 leads to musicOff, which writes 0, and the next click reaches
		// musicOn.
		if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1)
		{
			this.musicLow();
		}
		else if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2)
		{
			this.musicOff();
		}
		else
		{
			this.musicOn();
		}

		// be sure to notify THEM
		BBSoundFX.instance.soundPrefsDidUpdate();
	}

	private void musicLow()
	{
		PlayerPrefs.SetInt("BBMusicOn", 2);
		
		this.musicOnSprite.SetActive(false);
		this.musicOffSprite.SetActive(false);
		this.musicLowSprite.SetActive(true);
	}

	private void musicOff()
	{
		PlayerPrefs.SetInt("BBMusicOn", 0);

		this.musicOnSprite.SetActive(false);
		this.musicOffSprite.SetActive(true);
		this.musicLowSprite.SetActive(false);
	}

	private void musicOn()
	{
		PlayerPrefs.SetInt("BBMusicOn", 1);

		this.musicOnSprite.SetActive(true);
		this.musicOffSprite.SetActive(false);
		this.musicLowSprite.SetActive(false);
	}
}
