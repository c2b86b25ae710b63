using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sounds and the background music at the volumes chosen in the settings. Made on first use
/// and kept across scenes. Music changes cross-fade between two sources, in unscaled time.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    private AudioSource soundSource;
    private AudioSource[] musicSources;
    private int activeMusicSourceIndex;
    private Coroutine crossFadeCoroutine;
    private bool isCrossFading;
    private float musicVolume;
    private float soundVolume;
    private float musicPitch = 1f;

    private static AudioManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioManager>();

                if (_instance == null)
                {
                    _instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                }
            }
            return _instance;
        }
    }

    private AudioSource activeMusicSource
    {
        get { return musicSources[activeMusicSourceIndex]; }
    }

    private void Awake()
    {
        transform.parent = null;
        DontDestroyOnLoad(gameObject);

        soundSource = gameObject.AddComponent<AudioSource>();
        musicSources = new AudioSource[] { gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>() };

        musicVolume = GameSettingsManager.Get<float>(GameSettings.Field.VolumeMusic);
        soundVolume = GameSettingsManager.Get<float>(GameSettings.Field.VolumeSound);
        GameSettingsManager.SettingsFieldUpdatedEvent += OnSettingsFieldUpdated;
    }

    private void OnDestroy()
    {
        GameSettingsManager.SettingsFieldUpdatedEvent -= OnSettingsFieldUpdated;
    }

    private void OnSettingsFieldUpdated(GameSettings.Field field)
    {
        if (field == GameSettings.Field.VolumeMusic)
        {
            musicVolume = GameSettingsManager.Get<float>(GameSettings.Field.VolumeMusic);
            // A running cross-fade reads the new volume itself.
            if (!isCrossFading)
            {
                activeMusicSource.volume = musicVolume;
            }
        }
        else if (field == GameSettings.Field.VolumeSound)
        {
            soundVolume = GameSettingsManager.Get<float>(GameSettings.Field.VolumeSound);
        }
    }

    /// <summary>
    /// Plays the clip on the sound source, cutting the sound that PlaySound played before.
    /// </summary>
    public static void PlaySound(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        AudioSource source = instance.soundSource;
        source.clip = clip;
        source.volume = instance.soundVolume;
        source.Play();
    }

    /// <summary>
    /// Plays the clip over whatever is playing.
    /// </summary>
    public static void PlaySoundOneShot(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        instance.soundSource.PlayOneShot(clip, instance.soundVolume);
    }

    public static void PlaySoundAtPoint(AudioClip clip, Vector3 position)
    {
        if (clip == null)
        {
            return;
        }

        AudioSource.PlayClipAtPoint(clip, position, instance.soundVolume);
    }

    /// <summary>
    /// Fades the current music out while the clip fades in, looping. A null clip fades the music
    /// out; the clip already playing goes on undisturbed.
    /// </summary>
    public static void CrossFadeMusic(AudioClip clip, float duration = 1f)
    {
        instance.StartCrossFade(clip, duration);
    }

    /// <summary>
    /// Plays the current music again after StopMusic.
    /// </summary>
    public static void PlayMusic()
    {
        AudioSource source = instance.activeMusicSource;
        if (source.clip != null && !source.isPlaying)
        {
            source.volume = instance.musicVolume;
            source.Play();
        }
    }

    public static void StopMusic()
    {
        instance.StopCrossFade();
        foreach (AudioSource source in instance.musicSources)
        {
            source.Stop();
        }
    }

    public static void ToggleMusicLoop(bool loop)
    {
        instance.activeMusicSource.loop = loop;
    }

    public static void SetMusicPitch(float pitch)
    {
        instance.musicPitch = pitch;
        foreach (AudioSource source in instance.musicSources)
        {
            source.pitch = pitch;
        }
    }

    public static void ResetMusicPitch()
    {
        SetMusicPitch(1f);
    }

    private void StartCrossFade(AudioClip clip, float duration)
    {
        AudioSource current = activeMusicSource;
        if (clip != null && current.clip == clip && current.isPlaying)
        {
            return;
        }

        StopCrossFade();

        // A source still fading out from an earlier change is cut off.
        AudioSource next = musicSources[1 - activeMusicSourceIndex];
        next.Stop();
        activeMusicSourceIndex = 1 - activeMusicSourceIndex;

        next.clip = clip;
        next.loop = true;
        next.pitch = musicPitch;
        next.volume = 0f;
        if (clip != null)
        {
            next.Play();
        }

        isCrossFading = true;
        crossFadeCoroutine = StartCoroutine(CrossFade(current, next, duration));
    }

    private void StopCrossFade()
    {
        isCrossFading = false;
        if (crossFadeCoroutine != null)
        {
            StopCoroutine(crossFadeCoroutine);
            crossFadeCoroutine = null;
        }
    }

    private IEnumerator CrossFade(AudioSource from, AudioSource to, float duration)
    {
        float fromVolume = from.volume;

        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            float progress = time / duration;
            from.volume = fromVolume * (1f - progress);
            to.volume = musicVolume * progress;
            yield return null;
        }

        from.Stop();
        from.volume = 0f;
        to.volume = musicVolume;
        isCrossFading = false;
    }
}
