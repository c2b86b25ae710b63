/*
 * Win screen. It plays a one-shot jingle, then crossfades to looping background music after the
 * jingle's length, unless a scene transition has started by then. It asks the ads manager, if
 * present, to load an interstitial. When the view is ready, it shows the ranked-mission result
 * view and/or the level result view, according to its two flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameWinViewController : UIViewController 
{
	public bool showLevelResultView = true;
	public bool showRankedMissionResultView = false;
	public LevelResultViewController levelResultViewController;
	public RankedMissionResultViewController rankedMissionResultViewController;
	public AudioClip music;
	public AudioClip backgroundMusic;
    
	protected override void ActivateView()
	{
		base.ActivateView();
		AudioManager.CrossFadeMusic(music, 0.5f);
		AudioManager.ToggleMusicLoop(false);
		StartCoroutine(DelayPlayBackgroundMusic());

		if (Singleton<MobileAdsManager>.instance != null)
		{
			Singleton<MobileAdsManager>.instance.LoadInterstitial();
		}
	}

	IEnumerator DelayPlayBackgroundMusic()
	{
		// WaitForSecondsRealtime ignores Time.timeScale, so the wait still ends if the game is
		// paused.
		yield return new WaitForSecondsRealtime(music.length);

		if (GameSceneManager.IsTransitioning())
		{
			yield break;
		}

		AudioManager.CrossFadeMusic(backgroundMusic, 0.5f);
		AudioManager.ToggleMusicLoop(true);
	}

	protected override void OnViewReady()
	{
		base.OnViewReady();

		if (showRankedMissionResultView)
		{
			rankedMissionResultViewController.Show();
		}
		if (showLevelResultView)
		{
			levelResultViewController.Show();
		}
	}
}
