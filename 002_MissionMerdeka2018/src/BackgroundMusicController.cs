using UnityEngine;

/// <summary>
/// Holds the scene's background music, which events change; plays it when the scene starts.
/// </summary>
public class BackgroundMusicController : Singleton<BackgroundMusicController>
{
    public AudioClip musicClip;

    private void Start()
    {
        Play();
    }

    public void Play()
    {
        AudioManager.CrossFadeMusic(musicClip, 1f);
    }
}
