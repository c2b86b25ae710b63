/*
 * Runs the mission-fail screen: on activation it plays a one-shot fail track without looping,
 * starts a coroutine that switches to looping background music once that track's length has
 * passed, and asks the ads manager, if one exists, to load an interstitial. The wait uses real
 * time, so it still runs while the game is paused or time-scaled.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;

public class MissionFailViewController : UIViewController
{
    #region internal properties
    public bool showRankedMissionResultView;
    public bool showLevelResultView = true;
    public LevelResultViewController levelResultViewController;
    public RankedMissionResultViewController rankedMissionResultViewController;

    public AudioClip music;
    public AudioClip backgroundMusic;
    #endregion

    #region public methods
    protected override void ActivateView()
    {
        base.ActivateView();

        AudioManager.CrossFadeMusic(music, 0.5f);
        AudioManager.ToggleMusicLoop(false);
        StartCoroutine(DelayPlayBackgroundMusic());

        if (MobileAdsManager.instance != null)
        {
            MobileAdsManager.instance.LoadInterstitial();
        }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Waits out the fail track, then skips the switch if a scene change began during the wait, so
    /// the background track is not started while the scene is changing.
    /// </summary>
    private IEnumerator DelayPlayBackgroundMusic()
    {
        yield return new WaitForSecondsRealtime(music.length);

        if (GameSceneManager.IsTransitioning())
        {
            yield break;
        }

        AudioManager.CrossFadeMusic(backgroundMusic, 0.5f);
        AudioManager.ToggleMusicLoop(true);
    }
    #endregion
}
