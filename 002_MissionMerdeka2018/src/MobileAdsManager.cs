/*
 * Persistent singleton that fronts the ad controllers. It builds one controller for interstitials
 * and one for rewarded videos from the configured providers, re-raises their events as static
 * events, and suppresses interstitials once the player has the no-ads flag. Rewarded videos go
 * through a busy flag that blocks repeat requests and drives the rewarded-ad panel until a
 * completed, failed or closed callback arrives. Start must run before the public ad methods are
 * used, since they call the controllers it creates.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MobileAdsManager:Singleton<MobileAdsManager>
{
	public static event Action InterstitialAdShownEvent;
	public static event Action InterstitialAdFailToLoadEvent;
	public static event Action InterstitialAdClosedEvent;
	public static event Action<RewardedAdsPurpose> RewardedVideoShownEvent;
	public static event Action RewardedVideoCompletedEvent;
	public static event Action RewardedVideoFailToLoadEvent;
	public static event Action RewardedVideoClosedEvent;

	public MobileAdsProvider interstitialAdsProvider;
	public MobileAdsProvider rewardedVideoProvider;

	private MobileAdsController interstitialAdsController;
	private MobileAdsController rewardedVideoController;
	private bool _isLoadingRewardedVideo;

	/// <summary>
	/// Setting the flag also shows the rewarded-ad panel on true and closes it at once on false, if
	/// a panel instance exists.
	/// </summary>
	public bool isLoadingRewardedVideo {
		get {
			return _isLoadingRewardedVideo;
		}
		private set {
			_isLoadingRewardedVideo = value;
			if (RewardedAdPanelController.instance != null)
				if (_isLoadingRewardedVideo)
					RewardedAdPanelController.instance.Show ();
				else
					RewardedAdPanelController.instance.CloseImmediately ();
		}
	}

	void Awake ()
	{
		// Any manager other than the shared instance destroys its own object, so only one persists
		// across scene loads.
		if (Singleton<MobileAdsManager>.instance != null && Singleton<MobileAdsManager>.instance != this) {
			Destroy (gameObject);
			return;
		} else
			DontDestroyOnLoad (gameObject);
	}

	void Start ()
	{
		interstitialAdsController = CreateMobileAdsController (interstitialAdsProvider);
		// When both providers match, one controller serves both roles and is initialized once,
		// because a second Initialize on the same controller would attach its network callbacks
		// twice.
		if (rewardedVideoProvider == interstitialAdsProvider)
			rewardedVideoController = interstitialAdsController;
		else
			rewardedVideoController = CreateMobileAdsController (rewardedVideoProvider);
		interstitialAdsController.Initialize ();
		if (rewardedVideoController != interstitialAdsController)
			rewardedVideoController.Initialize ();

		interstitialAdsController.InterstitialAdClosedEvent += OnInterstitialAdClosed;
		interstitialAdsController.InterstitialAdFailToLoadEvent += OnInterstitialAdFailToLoad;
		rewardedVideoController.RewardedVideoCompletedEvent += OnRewardedVideoCompleted;
		rewardedVideoController.RewardedVideoClosedEvent += OnRewardedVideoClosed;
		rewardedVideoController.RewardedVideoFailToLoadEvent += OnRewardedVideoFailToLoad;
	}

	void OnDestroy ()
	{
		// Only the shared instance disposes controllers and unhooks events; a duplicate destroyed
		// in Awake returns here.
		if (this != Singleton<MobileAdsManager>.instance)
			return;
		if (interstitialAdsController != null) {
			interstitialAdsController.Dispose ();
			interstitialAdsController.InterstitialAdClosedEvent -= OnInterstitialAdClosed;
			interstitialAdsController.InterstitialAdFailToLoadEvent -= OnInterstitialAdFailToLoad;
		}
		if (rewardedVideoController != null) {
			// A shared controller was already disposed above, so it is not disposed twice.
			if (rewardedVideoController != interstitialAdsController)
				rewardedVideoController.Dispose ();
			rewardedVideoController.RewardedVideoCompletedEvent -= OnRewardedVideoCompleted;
			rewardedVideoController.RewardedVideoClosedEvent -= OnRewardedVideoClosed;
			rewardedVideoController.RewardedVideoFailToLoadEvent -= OnRewardedVideoFailToLoad;
		}
	}

	MobileAdsController CreateMobileAdsController (MobileAdsProvider provider)
	{
		// Only IronSource maps to a controller; any other provider value yields null.
		if (provider == MobileAdsProvider.IronSource)
			return new IronSourceAdsController ();
		return null;
	}

	public bool ShouldShowInterstitial ()
	{
		GameData gameData = GameDataManager.gameData;
		// Missing game data counts as ads allowed; only a set noAds flag blocks interstitials.
		if (gameData != null && gameData.noAds)
			return false;
		return true;
	}

	public void LoadInterstitial ()
	{
		if (!ShouldShowInterstitial ())
			return;
		interstitialAdsController.LoadInterstitial ();
	}

	public bool ShowInterstitial ()
	{
		if (!ShouldShowInterstitial ())
			return false;
		// The shown event fires after any show attempt that passed the no-ads check, including one
		// where the controller returned false.
		bool isShown = interstitialAdsController.ShowInterstitial ();
		if (InterstitialAdShownEvent != null)
			InterstitialAdShownEvent ();
		return isShown;
	}

	public bool HasInterstitial ()
	{
		return interstitialAdsController.HasInterstitial ();
	}

	public bool HasRewardedVideo ()
	{
		return rewardedVideoController.HasRewardedVideo ();
	}

	public void ShowRewardedVideo (RewardedAdsPurpose purpose = RewardedAdsPurpose.Undefined)
	{
		// Repeat requests are ignored while one is pending; the flag clears only through the
		// completed, failed or closed handlers below.
		if (isLoadingRewardedVideo)
			return;
		isLoadingRewardedVideo = true;
		rewardedVideoController.ShowRewardedVideo ();
		if (RewardedVideoShownEvent != null)
			RewardedVideoShownEvent (purpose);
	}

	protected virtual void OnInterstitialAdFailToLoad ()
	{
		if (InterstitialAdFailToLoadEvent != null)
			InterstitialAdFailToLoadEvent ();
	}

	protected void OnInterstitialAdClosed ()
	{
		if (InterstitialAdClosedEvent != null)
			InterstitialAdClosedEvent ();
	}

	protected virtual void OnRewardedVideoCompleted ()
	{
		isLoadingRewardedVideo = false;
		if (RewardedVideoCompletedEvent != null)
			RewardedVideoCompletedEvent ();
	}

	protected virtual void OnRewardedVideoFailToLoad ()
	{
		isLoadingRewardedVideo = false;
		if (RewardedVideoFailToLoadEvent != null)
			RewardedVideoFailToLoadEvent ();
	}

	protected virtual void OnRewardedVideoClosed ()
	{
		isLoadingRewardedVideo = false;
		if (RewardedVideoClosedEvent != null)
			RewardedVideoClosedEvent ();
	}
}
