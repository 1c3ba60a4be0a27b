/*
 * Plays the game's sounds and its background music. Each sound gets its own GameObject named after
 * the clip, with an AudioSource playing Resources "Sounds/<name>"; it is removed when the clip
 * ends. The music plays on this object's own AudioSource, through a low-pass filter that is off
 * until asked for. The player's sound and music settings are honoured: with sound off nothing
 * plays, with music off the background is muted. Volume and speed changes fade in unscaled time,
 * so they also run while the game is paused.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioController : Singleton<AudioController>
{
    private const string SOUNDS_PATH = "Sounds/";

    public AudioSource background;
    public ReactionSoundsController reactionSoundsController = new ReactionSoundsController();

    [SerializeField]
    private string[] backgroundMusics = { "snd_background_music_1", "snd_background_music_2" };

    private AudioLowPassFilter lowPassFilter;
    private Coroutine volumeFade;
    private Coroutine speedFade;

    private void Awake()
    {
        background = gameObject.AddComponent<AudioSource>();
        background.loop = true;
        lowPassFilter = gameObject.AddComponent<AudioLowPassFilter>();
        lowPassFilter.enabled = false;
        EnableDisableMusic();
    }

    /// <summary>
    /// Returns the sound's GameObject, or null when sounds are off. A sound kept on load goes on
    /// playing through a scene change (a transition started right after the click); a looped one
    /// stays until destroyed.
    /// </summary>
    public GameObject Play(string clipName, Transform parent = null, bool dontDestroyOnLoad = false, bool loop = false)
    {
        if (!Singleton<UserPreferences>.instance.playerData.sound)
        {
            return null;
        }

        AudioClip clip = Resources.Load<AudioClip>(SOUNDS_PATH + clipName);
        if (clip == null)
        {
            return null;
        }

        GameObject sound = new GameObject(clipName);
        sound.transform.SetParent(parent);
        if (dontDestroyOnLoad)
        {
            DontDestroyOnLoad(sound);
        }

        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.Play();
        if (!loop)
        {
            Destroy(sound, clip.length);
        }
        return sound;
    }

    public void SetBackgroundVolume(float volume, float fadeTime)
    {
        if (volumeFade != null)
        {
            StopCoroutine(volumeFade);
        }
        volumeFade = StartCoroutine(Fade(background.volume, volume, fadeTime, value => background.volume = value));
    }

    public void SetBackgroundMusicSpeed(float speed, float fadeTime)
    {
        if (speedFade != null)
        {
            StopCoroutine(speedFade);
        }
        speedFade = StartCoroutine(Fade(background.pitch, speed, fadeTime, value => background.pitch = value));
    }

    public void SetBackgroundLowPassFilter(float cutoffFrequency)
    {
        lowPassFilter.cutoffFrequency = cutoffFrequency;
        lowPassFilter.enabled = true;
    }

    public void ResetBackgroundLowPassFilter()
    {
        lowPassFilter.enabled = false;
    }

    /// <summary>
    /// Fades every sound of that clip that is still playing.
    /// </summary>
    public void SetClipVolume(float volume, float fadeTime, string clipName)
    {
        foreach (AudioSource source in FindObjectsOfType<AudioSource>())
        {
            if (source != background && source.gameObject.name == clipName)
            {
                AudioSource fadedSource = source;
                StartCoroutine(Fade(source.volume, volume, fadeTime, value =>
                {
                    if (fadedSource != null)
                    {
                        fadedSource.volume = value;
                    }
                }));
            }
        }
    }

    /// <summary>
    /// Applies playerData.sound: when it is off, the sounds still playing stop.
    /// </summary>
    public void EnableDisableAllSounds()
    {
        if (Singleton<UserPreferences>.instance.playerData.sound)
        {
            return;
        }

        foreach (AudioSource source in FindObjectsOfType<AudioSource>())
        {
            if (source != background)
            {
                source.Stop();
            }
        }
    }

    public void EnableDisableMusic()
    {
        background.mute = !Singleton<UserPreferences>.instance.playerData.music;
    }

    /// <summary>
    /// Plays one background track on a loop; an index below 0 picks a random one.
    /// </summary>
    public void PlayBackgroundsMusicsInLoop(int index = -1)
    {
        if (index < 0)
        {
            index = UnityEngine.Random.Range(0, backgroundMusics.Length);
        }
        background.clip = Resources.Load<AudioClip>(SOUNDS_PATH + backgroundMusics[index]);
        background.Play();
    }

    private IEnumerator Fade(float from, float to, float time, Action<float> apply)
    {
        for (float elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime)
        {
            apply(Mathf.Lerp(from, to, elapsed / time));
            yield return null;
        }
        apply(to);
    }
}
