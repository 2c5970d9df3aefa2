/*
 * Fades the volume of the attached audio source over fadeTime seconds, running only one fade
 * coroutine at a time. fadeIn and fadeToLow start a stopped source at 0.001 so it ramps up instead
 * of jumping, and any fade that ends at zero stops playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBSoundFader : MonoBehaviour
{
    public float fadeTime = 0.75f;
    public float playVolume = 0.65f;
    public float lowVolume = 0.65f;
    #region CALLABLE FUNCTIONS

    public void fadeIn()
    {
        if (!alreadyPlaying())
        {
            audio.volume = 0.001f;
            audio.Play();
        }
        startCrossfade(playVolume);
    }

    /// <summary>
    /// A value of exactly 0 stops the source at once and zeroes both levels. Any other value
    /// becomes the play level, with a third of it as the low level, for example 0.6 gives 0.2. A
    /// stopped source only starts when forcePlay is true; otherwise the levels are just stored for
    /// the next fade.
    /// </summary>
    public void fadeToValue(float value, bool forcePlay = false)
    {
        if (value == 0)
        {
            audio.Stop();
            playVolume = 0;
            lowVolume = 0;
            return;
        }

        if (!alreadyPlaying())
        {
            playVolume = value;
            lowVolume = playVolume / 3f;
            if (forcePlay)
            {
                audio.volume = 0.001f;
                audio.Play();
                startCrossfade(playVolume);
            }
            return;
        }

        playVolume = value;
        lowVolume = playVolume / 3f;
        startCrossfade(playVolume);
    }

    public void fadeToLow()
    {
        if (!alreadyPlaying())
        {
            audio.volume = 0.001f;
            audio.Play();
        }
        startCrossfade(lowVolume);
    }

    public bool alreadyPlaying()
    {
        return audio.isPlaying;
    }

    public void fadeOut()
    {
        startCrossfade(0f);
    }

    // a new fade stops the one still running
    private void startCrossfade(float finalVolume)
    {
        StopAllCoroutines();
        StartCoroutine(crossfade(finalVolume));
    }

    /// <summary>
    /// The volume moves linearly from its current value and is updated every 0.05 s until the
    /// fraction passes 1; Lerp clamps, so the final step lands on the target. For example, fading
    /// 0.65 to 0 over 0.75 s gives about 0.325 after 0.375 s.
    /// </summary>
    private IEnumerator crossfade(float finalVolume)
    {
        float fStartTime = Time.time;
        float fLerpLength = fadeTime;
        float fCurrLerp = (Time.time - fStartTime)/fLerpLength;
        float startVolume = audio.volume;
        while(fCurrLerp <= 1f)
        {
            fCurrLerp = (Time.time - fStartTime)/fLerpLength;
            audio.volume = Mathf.Lerp(startVolume, finalVolume, fCurrLerp);
            yield return new WaitForSeconds(0.05f);
        }
        if (finalVolume == 0) { audio.Stop(); }
    }
    #endregion
}
