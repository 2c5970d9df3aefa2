/*
 * Mutes or restores the AudioSource on this object according to the "BBSoundEffectsOn" preference,
 * which defaults to on. The volume read at Start is the level it restores, and the setting is
 * applied once at Start and again on each "BBSoundSettingsChanged" notification.
 */
using UnityEngine;

public class BBSoundEffect : MonoBehaviour
{
	private float startVolume = 0;

	private void Start ()
	{
		startVolume = GetComponent<AudioSource>().volume;
		BBNotificationServer.instance.addObserver(gameObject, "BBSoundSettingsChanged");
		BBSoundSettingsChanged();
	}

	private void BBSoundSettingsChanged()
	{
		if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0)
		{
			(GetComponent<AudioSource>()).volume = 0.0f;
		}
		else
		{
			(GetComponent<AudioSource>()).volume = startVolume;
		}
	}
}
