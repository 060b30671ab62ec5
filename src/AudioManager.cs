/*
 * Plays background music, one-shot sounds and the girl's voice through three AudioSources set from
 * outside. Music is gated by GameData.MusicOn, and sounds and voice by GameData.SoundOn. Other
 * scripts reach it through the static main, which Awake sets.
 */
using UnityEngine;

/// <summary>
/// Background music, sounds and the girl's voice, reached through the static main, set in Awake.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager main;

    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioSource voiceSource;

    [Header("Background")]
    public AudioClip mainBackground;
    public AudioClip storeBackground;
    public AudioClip vsBackground;

    void Awake()
    {
        main = this;
    }

    public void PlayMainBackground()
    {
        PlayBackground(mainBackground);
    }

    public void PlayStoreBackground()
    {
        PlayBackground(storeBackground);
    }

    public void PlayVSBackground()
    {
        PlayBackground(vsBackground);
    }

    /// <summary>
    /// The clip is switched even while music is off, so turning music on later through ToggleMusic
    /// plays the current screen's background.
    /// </summary>
    void PlayBackground(AudioClip _clip)
    {
        musicSource.clip = _clip;
        if (GameData.MusicOn)
        {
            musicSource.Play();
        }
    }

    /// <summary>
    /// Called after the switch has changed; a track already playing is left running instead of
    /// restarted.
    /// </summary>
    public void ToggleMusic()
    {
        if (!GameData.MusicOn)
        {
            musicSource.Stop();
        }
        else if (!musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void MusicPause()
    {
        musicSource.Pause();
    }

    public void PlaySound(AudioClip _clip)
    {
        if (GameData.SoundOn)
        {
            soundSource.PlayOneShot(_clip);
        }
    }

    /// <summary>
    /// Setting the clip and calling Play cuts off any line still being spoken.
    /// </summary>
    public void PlayGirlSound(AudioClip _clip)
    {
        if (GameData.SoundOn)
        {
            voiceSource.clip = _clip;
            voiceSource.Play();
        }
    }

    public void StopGirlSound()
    {
        voiceSource.Stop();
    }
}
