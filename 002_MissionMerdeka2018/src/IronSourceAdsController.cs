/*
 * Adapts the IronSource SDK to the MobileAdsController contract. Readiness and show calls go
 * straight to IronSource.Agent, and SDK callbacks are forwarded to the base class's On... methods,
 * which log and raise the controller's own events. Initialize subscribes the six SDK handlers to
 * static events and Dispose removes them, so the two must be called in pairs. Calling Initialize
 * twice would register each handler twice and raise every event twice.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IronSourceAdsController:MobileAdsController
{
	public override void Initialize ()
	{
		base.Initialize ();
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosed;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewarded;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailed;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailed;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailed;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosed;
	}

	public override void Dispose ()
	{
		base.Dispose ();
		IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosed;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewarded;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailed;
		IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailed;
		IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailed;
		IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosed;
	}

	public override bool HasInterstitial ()
	{
		return IronSource.Agent.isInterstitialReady ();
	}

	public override void LoadInterstitial ()
	{
		IronSource.Agent.loadInterstitial ();
	}

	/// <summary>
	/// Checks readiness first, so false means no show call reached the SDK.
	/// </summary>
	public override bool ShowInterstitial ()
	{
		if (IronSource.Agent.isInterstitialReady ()) {
			IronSource.Agent.showInterstitial ();
			return true;
		} else
			return false;
	}

	public override bool HasRewardedVideo ()
	{
		return IronSource.Agent.isRewardedVideoAvailable ();
	}

	public override void ShowRewardedVideo ()
	{
		IronSource.Agent.showRewardedVideo ();
	}

	void RewardedVideoAdClosed ()
	{
		OnRewardedVideoClosed ();
	}

	/// <summary>
	/// Completion is signalled when the SDK grants the reward; the placement argument is not passed
	/// on.
	/// </summary>
	void RewardedVideoAdRewarded (IronSourcePlacement placement)
	{
		OnRewardedVideoCompleted ();
	}

	/// <summary>
	/// A show failure goes out through the load-failure path, and the error details are dropped.
	/// </summary>
	void RewardedVideoAdShowFailed (IronSourceError error)
	{
		OnRewardedVideoFailToLoad ();
	}

	void InterstitialAdLoadFailed (IronSourceError error)
	{
		OnInterstitialAdFailToLoad ();
	}

	/// <summary>
	/// A failed interstitial show is reported as a close, so closed-event listeners get it whether
	/// the ad ended or never appeared.
	/// </summary>
	void InterstitialAdShowFailed (IronSourceError error)
	{
		OnInterstitialAdClosed ();
	}

	void InterstitialAdClosed ()
	{
		OnInterstitialAdClosed ();
	}
}
