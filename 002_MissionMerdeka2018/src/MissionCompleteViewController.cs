/*
 * Mission-complete screen. It plays a one-shot clip, then switches to looping background music
 * after the clip's length in unscaled time, unless a scene transition has started. It also asks
 * the ads manager, if one exists, to load an interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionCompleteViewController : UIViewController 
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
		yield return new WaitForSecondsRealtime(music.length);

		// Stops here so the background music doesn't replace the music of a scene that is already
		// being loaded.
		if (GameSceneManager.IsTransitioning())
		{
			yield break;
		}

		AudioManager.CrossFadeMusic(backgroundMusic, 0.5f);
		AudioManager.ToggleMusicLoop(true);
	}
}
