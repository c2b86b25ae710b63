/*
 * Abstract base for ad-network adapters. Subclasses implement the readiness, load and show calls,
 * and when their network reports an outcome they call the protected On... methods, which log a
 * message and raise the matching public event. Initialize and Dispose are empty here, as hooks for
 * subclasses to attach and detach network callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public abstract class MobileAdsController
{
	public event Action InterstitialAdFailToLoadEvent;
	public event Action InterstitialAdClosedEvent;
	public event Action RewardedVideoCompletedEvent;
	public event Action RewardedVideoFailToLoadEvent;
	public event Action RewardedVideoClosedEvent;

	public virtual void Initialize ()
	{
	}

	public virtual void Dispose ()
	{
	}

	#region Interstitial Ad

	public abstract bool HasInterstitial ();

	public abstract void LoadInterstitial ();

	public abstract bool ShowInterstitial ();

	protected virtual void OnInterstitialAdFailToLoad ()
	{
		Debug.Log ("Interstitial Ad fail to load.");
		// Each raiser checks for null because invoking an event with no subscribers would throw a
		// NullReferenceException.
		if (InterstitialAdFailToLoadEvent != null)
			InterstitialAdFailToLoadEvent ();
	}

	protected virtual void OnInterstitialAdClosed ()
	{
		Debug.Log ("Interstitial Ad closed.");
		if (InterstitialAdClosedEvent != null)
			InterstitialAdClosedEvent ();
	}

	#endregion

	#region Rewarded Video

	public abstract bool HasRewardedVideo ();

	public abstract void ShowRewardedVideo ();

	protected virtual void OnRewardedVideoCompleted ()
	{
		Debug.Log ("Rewarded video completed.");
		if (RewardedVideoCompletedEvent != null)
			RewardedVideoCompletedEvent ();
	}

	protected virtual void OnRewardedVideoFailToLoad ()
	{
		Debug.Log ("Rewarded video fail to load.");
		if (RewardedVideoFailToLoadEvent != null)
			RewardedVideoFailToLoadEvent ();
	}

	protected virtual void OnRewardedVideoClosed ()
	{
		Debug.Log ("Rewarded video closed.");
		if (RewardedVideoClosedEvent != null)
			RewardedVideoClosedEvent ();
	}

	#endregion
}
