/*
 * Game-over screen. When shown, it switches to its own non-looping music and notes whether a
 * rewarded video is ready. Once the view is ready, it opens the revival view if the game manager
 * allows revival and the player can pay with currency or by watching that video. If the revival
 * view closes with a positive decision, the players are revived, the game continues and this view
 * closes.
 */
using UnityEngine;

public class GameOverViewController : UIViewController
{
	public RevivalViewController revivalViewController;
	public GameObject buttons;

	public AudioClip music;
	private bool hasRewardedVideo = false;

	void Start()
	{
		revivalViewController.ViewClosedEvent += OnRevivalViewClosed;
	}

	protected void ToggleButtons(bool active)
	{
		if (buttons != null)
		{
			buttons.SetActive(active);
		}
	}

	public void Retry()
	{
		Singleton<GameManager>.instance.Replay(false);
	}

	public void Quit()
	{
		Singleton<GameManager>.instance.Quit(false);
	}

	protected override void ActivateView()
	{
		base.ActivateView();
		AudioManager.CrossFadeMusic(music, 0.5f);
		AudioManager.ToggleMusicLoop(false);

		// Reset first, so a missing ads manager counts as no video instead of keeping the result
		// from an earlier showing.
		hasRewardedVideo = false;
		if (Singleton<MobileAdsManager>.instance != null)
		{
			hasRewardedVideo = Singleton<MobileAdsManager>.instance.HasRewardedVideo();
		}
	}

	protected override void OnViewReady()
	{
		base.OnViewReady();
		
		bool enoughCurrency = (int)GameDataManager.gameData.currency >= Singleton<GameManager>.instance.currentRevivalCost;
		if (Singleton<GameManager>.instance.CanRevive())
		{
			if (enoughCurrency || hasRewardedVideo)
			{
				revivalViewController.Show(enoughCurrency, hasRewardedVideo);
			}
		}
	}

	protected virtual void OnRevivalViewClosed()
	{
		bool revived = revivalViewController.decision;
		if (revived)
		{
			Singleton<GameManager>.instance.RevivePlayersAndContinueGame();
			Close();
		}

	}
}
