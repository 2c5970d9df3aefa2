/*
 * Central audio controller, reached through a scene lookup that is cached once found. It plays
 * sound effects from a pool of AudioSources, narration on one player, and music on five faders,
 * and keeps levels and on/off flags in PlayerPrefs. Sliders and the static change* methods write
 * those preferences and push them to the sources, then soundPrefsDidUpdate replays the music
 * crossfade stored in lastCrossfade. "BBMusicOn" holds 0 for off, 1 for full and 2 for low, and
 * each crossfadeTo* method fades the other tracks out before fading its own in at the matching
 * level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBSoundFX : MonoBehaviour
{
    public BBSoundFader musicSourceBackground;
    public BBSoundFader musicSourceCombat;
    public BBSoundFader musicSourceIntro;
    public BBSoundFader musicSourceResults;
    public BBSoundFader musicSourceOverplay;
    public AudioSource narratePlayer;
    public List<AudioSource> effectPlayers = new List<AudioSource>();
    /// <summary>
    /// The music crossfade chosen last. It is set in bootstrap and by each crossfadeTo* method, and
    /// soundPrefsDidUpdate invokes it, so bootstrap must run before music preferences change.
    /// </summary>
    private Action lastCrossfade;

    public AudioClip[] musicClips;
    public AudioClip[] crimeWatchClips;
    public AudioClip[] transitionClips;
    public AudioClip[] punchStingClips;
    public AudioClip[] namedClips;

    public AudioSource clickPlayer;
    public AudioSource swooshOutPlayer;
    public AudioSource swooshInPlayer;
    public string tradingCardTapSound = string.Empty;

    // singleton pattern instance
    private static BBSoundFX sharedInstance = null;
    
    /// <summary>
    /// Searches the scene only while nothing is cached, and returns null with a log message when no
    /// BBSoundFX exists, so callers of instance need one in the scene.
    /// </summary>
    public static BBSoundFX instance {
        get 
        {
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBSoundFX)) as BBSoundFX;
                
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBSoundFX object. You have to have exactly one BBSoundFX in the scene.");
                    return null;
                }
            }
   
            return sharedInstance;
        }
    }
    
    #region CALLABLE FUNCTIONS
    /// <summary>
    /// Set at the end of bootstrap; until then the three slider handlers return at once and write
    /// neither preferences nor volumes.
    /// </summary>
    private bool _hasBootstrapped;
    /// <summary>
    /// Applies one volume to every pooled effect player and to the click and swoosh players, then
    /// saves it. The on flag is derived from it: any value above 0 turns effects on and exactly 0
    /// turns them off, and every play method checks that flag.
    /// </summary>
    public void OnSliderChangeSound(float value)
    {
        if (!_hasBootstrapped) { return; }
        for (int i = 0; i < effectPlayers.Count; i++)
        {
            effectPlayers[i].volume = value;
        }
        clickPlayer.volume = value;
        swooshInPlayer.volume = value;
        swooshOutPlayer.volume = value;
        
        PlayerPrefs.SetFloat("BBSoundLevel", value);
        if (value > 0)
        {
            PlayerPrefs.SetInt("BBSoundEffectsOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("BBSoundEffectsOn", 0);
        }
    }
    
    /// <summary>
    /// Only the background fader gets forcePlay, so it is the only track this can start; the others
    /// just store the new level, or stop if the value is 0. Any positive value writes BBMusicOn =
    /// 1, which also overwrites the low state 2.
    /// </summary>
    public void OnSliderChangeMusic(float value)
    {
        if (!_hasBootstrapped) { return; }
        Debug.Log("CHANGE MUSIC: " + value);
        
        musicSourceBackground.fadeToValue(value, true);
        musicSourceCombat.fadeToValue(value);
        musicSourceIntro.fadeToValue(value);
        musicSourceResults.fadeToValue(value);
       
        PlayerPrefs.SetFloat("BBMusicLevel", value);
        Debug.Log("CHANGE MUSIC: " + PlayerPrefs.GetFloat("BBMusicLevel"));
        if (value > 0)
        {
            PlayerPrefs.SetInt("BBMusicOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("BBMusicOn", 0);
        }
    }
    
    /// <summary>
    /// Playback changes only on a transition of the narration flag, which defaults to 0 when unset.
    /// Going from 0 to a positive value replays narratePlayer's current clip, and dropping to 0
    /// stops it; other changes only set the volume.
    /// </summary>
    public void OnSliderChangeNarration(float value)
    {
        if (!_hasBootstrapped) { return; }
        narratePlayer.volume = value;
        PlayerPrefs.SetFloat("BBNarrateLevel", value);

        if (value > 0 && PlayerPrefs.GetInt("BBNarrationOn") == 0)
        {
            PlayerPrefs.SetInt("BBNarrationOn", 1);
            narratePlayer.Play();
        }
        else if (value <= 0 && PlayerPrefs.GetInt("BBNarrationOn") == 1)
        {
            PlayerPrefs.SetInt("BBNarrationOn", 0);
			narratePlayer.Stop();
        }
    }
    
    /// <summary>
    /// "on", in any case, sets effects to 0.65 and any other key turns them off. The saved level is
    /// then pushed through the slider handler, a notification is posted, and music is re-evaluated,
    /// so the instance must exist.
    /// </summary>
    public static void changeSound(string soundKey)
    {
        if (soundKey.ToLower() == "on")
        {
            PlayerPrefs.SetInt("BBSoundEffectsOn", 1);
            PlayerPrefs.SetFloat("BBSoundLevel", 0.65f);
        }
        else
        {
            PlayerPrefs.SetInt("BBSoundEffectsOn", 0);
            PlayerPrefs.SetFloat("BBSoundLevel", 0.0f);
        }
        instance.OnSliderChangeSound(PlayerPrefs.GetFloat("BBSoundLevel"));
        BBNotificationServer.instance.postNotification("BBSoundLevelInit");
        instance.soundPrefsDidUpdate();
    }

    /// <summary>
    /// Turning narration off stops the player before the slider handler runs; with the flag already
    /// 0, that handler will not stop it again.
    /// </summary>
    public static void changeNarration(string soundKey)
    {
        if (soundKey.ToLower() == "on")
        {
            PlayerPrefs.SetInt("BBNarrationOn", 1);
            PlayerPrefs.SetFloat("BBNarrateLevel", 0.65f);
        }
        else
        {
            PlayerPrefs.SetInt("BBNarrationOn", 0);
            PlayerPrefs.SetFloat("BBNarrateLevel", 0.0f);
            instance.stopNarration();
        }
        instance.OnSliderChangeNarration(PlayerPrefs.GetFloat("BBNarrateLevel"));
        BBNotificationServer.instance.postNotification("BBNarrateLevelInit");
        instance.soundPrefsDidUpdate();
    }

    /// <summary>
    /// "full" sets 0.65 with the flag at 1. "low" sets 0.2 and leaves the flag as it was. Any other
    /// key sets the level to 0 and turns music off.
    /// </summary>
    public static void changeMusic(string soundKey)
    {
        Debug.Log("change music: " + soundKey);
        if (soundKey.ToLower() == "full")
        {
            Debug.Log("change full");
            PlayerPrefs.SetInt("BBMusicOn", 1);
            PlayerPrefs.SetFloat("BBMusicLevel", 0.65f);
        }
		else if (soundKey.ToLower() == "low")
        {
            Debug.Log("change low");
			PlayerPrefs.SetFloat("BBMusicLevel", 0.2f);
        }
		else
        {
            Debug.Log("change off");
            PlayerPrefs.SetFloat("BBMusicLevel", 0.0f);
            PlayerPrefs.SetInt("BBMusicOn", 0);
        }
        Debug.Log("Music Level: " + PlayerPrefs.GetFloat("BBMusicLevel"));
        instance.OnSliderChangeMusic(PlayerPrefs.GetFloat("BBMusicLevel"));
        // The slider handler has just written 1 for the 0.2 level, so low mode is marked as 2
        // again here; this happens before soundPrefsDidUpdate so the replayed crossfade calls
        // fadeToLow.
        if (soundKey.ToLower() == "low") { PlayerPrefs.SetInt("BBMusicOn", 2); }
        BBNotificationServer.instance.postNotification("BBMusicLevelInit");
        instance.soundPrefsDidUpdate();
    }

    /// <summary>
    /// Returns the first pooled player that is not playing. When all are busy, the first one is
    /// reused and its sound is cut off, so effectPlayers needs at least one entry.
    /// </summary>
    public AudioSource nextSource()
    {
        for (int i = 0; i < effectPlayers.Count; i++)
        {
            if (!effectPlayers[i].isPlaying) { return effectPlayers[i]; }
        }
        return effectPlayers[0];
    }

    /// <summary>
    /// lastCrossfade is assigned before soundPrefsDidUpdate, which invokes it. The notifications
    /// posted at the end let listeners read the saved levels.
    /// </summary>
    private void bootstrap()
    {
        lastCrossfade = () => crossfadeToBackground();
        soundPrefsDidUpdate();
        // Add notifications
        BBNotificationServer.instance.addObserver(gameObject, "PlayCrimeWatchSound");
        BBNotificationServer.instance.addObserver(gameObject, "PlayPunchStingSound");
        
        Debug.Log("Sound Level: " + PlayerPrefs.GetFloat("BBSoundLevel"));
        Debug.Log("Music Level: " + PlayerPrefs.GetFloat("BBMusicLevel"));
        Debug.Log("Narration Level: " + PlayerPrefs.GetFloat("BBNarrateLevel"));
        
        OnSliderChangeSound(PlayerPrefs.GetFloat("BBSoundLevel"));
        OnSliderChangeMusic(PlayerPrefs.GetFloat("BBMusicLevel"));
        OnSliderChangeNarration(PlayerPrefs.GetFloat("BBNarrateLevel"));
        
        BBNotificationServer.instance.postNotification("BBSoundLevelInit");
        BBNotificationServer.instance.postNotification("BBMusicLevelInit");
        BBNotificationServer.instance.postNotification("BBNarrateLevelInit");
        
        _hasBootstrapped = true;
    }
    
    //***** NARRATION *****//
    public void playNarration(string narrateName)
    {
        if (PlayerPrefs.GetInt("BBNarrationOn") == 0) { return; }
        string wantedName = narrateName.ToLower();
        Debug.Log("narration/" + wantedName);

        AudioSource player = narratePlayer;
        player.pitch = 1;
        player.Stop();
        player.clip = Resources.Load("narration/" + narrateName) as AudioClip;
        player.loop = false;
        player.Play();
    }
    
    public void stopNarration()
    {
        narratePlayer.Stop();
    }
    
    //***** SOUND EFFECTS *****//
    public void playSound(string soundName, float delay)
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        BBAnimationHelper.playAfterDelay(this, delay, ()=> {
            playSound(soundName);
        });
    }
    
    public void playSound(string soundName) 
    {
        playSound(soundName, false);
    }

    public void playSoundWithPitch(string soundName, float pitch)
    {
        playSound(soundName, false, pitch);
    }
    
    public void playSound(string soundName, bool loop)
    {
        playSound(soundName, loop, 1);
    }

    /// <summary>
    /// Looks up the clip by case-insensitive name among namedClips, and the first match wins; if no
    /// name matches, nothing plays. Pitch, clip and loop are set on every call because pooled
    /// players keep the settings of their last use.
    /// </summary>
    public void playSound(string soundName, bool loop, float pitch)
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        string wantedName = soundName.ToLower();
        
        AudioSource player = nextSource();
        for (int i = 0; i < namedClips.Length; i++)
        {
            if (namedClips[i].name.ToLower() == wantedName) {
                player.pitch = pitch;
                player.Stop();
                player.clip = namedClips[i];
                player.loop = loop;
                player.Play();
                return;
            }
        }
    }
    public void PlaySwooshIn()
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        // Random.Range with floats includes both ends, so the pitch falls between 0.95 and 1.45;
        // the click and swoosh players share this spread.
        swooshInPlayer.pitch = 1.0f + UnityEngine.Random.Range(-0.05f, 0.45f);
        swooshInPlayer.Play();
    }

    public void PlaySwooshOut()
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        swooshOutPlayer.pitch = 1.0f + UnityEngine.Random.Range(-0.05f, 0.45f);
        swooshOutPlayer.Play();
    }

    public void PlayClickSound()
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        clickPlayer.pitch = 1.0f + UnityEngine.Random.Range(-0.05f, 0.45f);
        clickPlayer.Play();
    }

    public void PlayTradingCardMenuTapSound()
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        playSound(tradingCardTapSound, false, 1.0f + UnityEngine.Random.Range(-0.05f, 0.45f));
    }

    /// <summary>
    /// The pitch is reset before the flag check, so it changes even when effects are off. Integer
    /// Random.Range excludes its upper bound, so any clip index from 0 to Length - 1 can be chosen.
    /// </summary>
    public void PlayCrimeWatchSound()
    {
        AudioSource player = nextSource();
        player.pitch = 1;
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        player.clip = crimeWatchClips[UnityEngine.Random.Range(0,crimeWatchClips.Length)];
        player.Play();
    }
    
    public void PlayPunchStingSound()
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0) { return; }
        AudioSource player = nextSource();
        player.clip = punchStingClips[UnityEngine.Random.Range(0,punchStingClips.Length)];
        // Pitch varies between 0.8 and 1.3.
        player.pitch = 1 + UnityEngine.Random.Range(-0.2f, 0.3f);
        player.Play();
    }
    
    /// <summary>
    /// Fades all music out and plays one random transition clip without looping, then crossfades to
    /// the background track once the clip's length has passed, whatever lastCrossfade held.
    /// </summary>
    public void PlayTransitionSound()
    {
        if (PlayerPrefs.GetInt("BBSoundEffectsOn", 1) == 0  || transitionClips.Length == 0) { return; }
        AudioSource player = nextSource();
        crossfadeToNothing();
        player.Stop();
        player.pitch = 1;
        player.clip = transitionClips[UnityEngine.Random.Range(0,transitionClips.Length)];
        player.loop = false;
        player.Play();
        BBAnimationHelper.playAfterDelay(this, player.clip.length, ()=> {
            crossfadeToBackground();
        });
    }
    
    //***** MUSIC *****//
    public void soundPrefsDidUpdate()
    {
        if (PlayerPrefs.GetInt("BBMusicOn", 1) > 0) {
            lastCrossfade();
        } else {
            crossfadeToNothing();
        }
    }
    
    /// <summary>
    /// The flag is checked now; the inner call checks it again before fading in.
    /// </summary>
    public void musicOverplay(string soundName, float delay)
    {
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
        BBAnimationHelper.playAfterDelay(this, delay, ()=> {
            musicOverplay(soundName);
        });
    }
    
    public void musicOverplay(string soundName)
    {
        musicOverplay(soundName, false);
    }
    
    public void musicOverplayLoop(string soundName, float delay)
    {
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
        BBAnimationHelper.playAfterDelay(this, delay, ()=> {
            musicOverplay(soundName, true);
        });
    }

    public void musicOverplayLoop(string soundName)
    {
        musicOverplay(soundName, true);
    }

    /// <summary>
    /// Returns early if this clip is already playing on the overplay source. Otherwise the four
    /// other tracks fade out and the first clip matching the name, ignoring case, is loaded. With
    /// music off, the clip is loaded but not played. lastCrossfade is not changed, so a later
    /// preference update returns to the previous track.
    /// </summary>
    public void musicOverplay(string soundName, bool loop)
    {
        if (musicSourceOverplay.audio.isPlaying && musicSourceOverplay.audio.clip.name == soundName) { return; }
        musicSourceBackground.fadeOut();
        musicSourceCombat.fadeOut();
        musicSourceIntro.fadeOut();
        musicSourceResults.fadeOut();

        string wantedName = soundName.ToLower();
        for (int i = 0; i < musicClips.Length; i++)
        {
            if (musicClips[i].name.ToLower() == wantedName) {
                musicSourceOverplay.audio.pitch = 1;
                musicSourceOverplay.audio.Stop();
                musicSourceOverplay.audio.clip = musicClips[i];
                musicSourceOverplay.audio.loop = loop;
                if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
                if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1) { musicSourceOverplay.fadeIn(); }
                if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2) { musicSourceOverplay.fadeToLow(); }
                if (!loop)
                {
                    // The clip's name is captured so that when this timer fires, a different
                    // overplay that replaced it in the meantime is not stopped.
                    BBAnimationHelper.playAfterDelay(this, musicClips[i].length, ()=> {
                        stopMusicOverplay(musicClips[i].name);
                    });
                }
                return;
            }
        }
    }
    
    /// <summary>
    /// Only stops when the name matches the current overplay clip exactly, including case.
    /// </summary>
    public void stopMusicOverplay(string clipName)
    {
        Debug.Log("STOPPING: " + musicSourceOverplay.audio.clip.name + " while " + clipName + " is playing");
        if (clipName != musicSourceOverplay.audio.clip.name) { return; }
        stopMusicOverplay();
    }
    
    /// <summary>
    /// Always returns to the background track, not to lastCrossfade.
    /// </summary>
    public void stopMusicOverplay()
    {
        Debug.Log("STOPPING: " + musicSourceOverplay.audio.clip.name);
        crossfadeToBackground();
    }

    /// <summary>
    /// Does not pass forcePlay, so a stopped fader only stores the level.
    /// </summary>
    public void crossfadeToValue(BBSoundFader fader, float value)
    {
        fader.fadeToValue(value);
    }
    
    /// <summary>
    /// Fades all five tracks to 0, and each fader stops its source when its fade ends.
    /// lastCrossfade is kept, so turning music back on resumes the previous track.
    /// </summary>
    public void crossfadeToNothing()
    {
        musicSourceOverplay.fadeOut();
        musicSourceBackground.fadeOut();
        musicSourceCombat.fadeOut();
        musicSourceIntro.fadeOut();
        musicSourceResults.fadeOut();
    }
    
    /// <summary>
    /// When music is off, the method returns before recording lastCrossfade and the previous choice
    /// is kept. With flag 2 after changeMusic("low"), the fader's low level is 0.2 / 3 ≈ 0.067.
    /// </summary>
    public void crossfadeToBackground()
    {
        musicSourceCombat.fadeOut();
        musicSourceIntro.fadeOut();
        musicSourceResults.fadeOut();
        musicSourceOverplay.fadeOut();
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1) { musicSourceBackground.fadeIn(); }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2) { musicSourceBackground.fadeToLow(); }
        lastCrossfade = () => crossfadeToBackground();
    }
    
    /// <summary>
    /// The same steps as crossfadeToBackground, with combat as the track that stays.
    /// </summary>
    public void crossfadeToCombat()
    {
        musicSourceBackground.fadeOut();
        musicSourceIntro.fadeOut();
        musicSourceResults.fadeOut();
        musicSourceOverplay.fadeOut();
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1) { musicSourceCombat.fadeIn(); }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2) { musicSourceCombat.fadeToLow(); }
        lastCrossfade = () => crossfadeToCombat();
    }
    
    public void crossfadeToIntro()
    {
        musicSourceBackground.fadeOut();
        musicSourceCombat.fadeOut();
        musicSourceResults.fadeOut();
        musicSourceOverplay.fadeOut();
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1) { musicSourceIntro.fadeIn(); }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2) { musicSourceIntro.fadeToLow(); }
        lastCrossfade = () => crossfadeToIntro();
    }

    public void crossfadeToResults()
    {
        musicSourceBackground.fadeOut();
        musicSourceCombat.fadeOut();
        musicSourceIntro.fadeOut();
        musicSourceOverplay.fadeOut();
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 0) { return; }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 1) { musicSourceResults.fadeIn(); }
        if (PlayerPrefs.GetInt("BBMusicOn", 1) == 2) { musicSourceResults.fadeToLow(); }
        lastCrossfade = () => crossfadeToResults();
    }
    #endregion
}
