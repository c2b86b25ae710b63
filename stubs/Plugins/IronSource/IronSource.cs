// Stand-in for the ironSource Unity SDK (IronSource.Agent, IronSourceEvents): shows no ad; a shown rewarded video reports it was watched.
using System;

public class IronSource
{
    static readonly IronSource agent = new IronSource();

    public static IronSource Agent { get { return agent; } }

    // The reward every placement grants.
    public static string RewardName = "Virtual Item";
    public static int RewardAmount = 1;

    public string AppKey { get; private set; }
    bool initialized;
    bool interstitialReady;

    public void init(string appKey)
    {
        AppKey = appKey;
        initialized = true;
    }

    /// <summary>
    /// True as soon as init has run; the real SDK reports a video as available only once one has
    /// loaded.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        return initialized;
    }

    public void showRewardedVideo()
    {
        showRewardedVideo("DefaultRewardedVideo");
    }

    /// <summary>
    /// All events fire inside this call, in the order opened, rewarded, closed; in the real SDK
    /// they come later as the ad plays, and the rewarded event may arrive after the closed one.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "Show Fail - No ads to show"));
            return;
        }
        IronSourceEvents.RaiseRewardedVideoAdOpened();
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement(placementName, RewardName, RewardAmount));
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }

    /// <summary>
    /// The interstitial is ready at once and loading never fails, so the load-failed event is never
    /// raised; the real SDK loads in the background.
    /// </summary>
    public void loadInterstitial()
    {
        interstitialReady = true;
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            IronSourceEvents.RaiseInterstitialAdShowFailed(new IronSourceError(509, "Show Fail - No ads to show"));
            return;
        }
        interstitialReady = false;
        IronSourceEvents.RaiseInterstitialAdOpened();
        IronSourceEvents.RaiseInterstitialAdClosed();
    }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;

    internal static void RaiseRewardedVideoAdOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RaiseRewardedVideoAdClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error); }
    internal static void RaiseInterstitialAdOpened() { if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent(); }
    internal static void RaiseInterstitialAdClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
    internal static void RaiseInterstitialAdShowFailed(IronSourceError error) { if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(error); }
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public int getCode() { return code; }
    public string getDescription() { return description; }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return placementName; }
    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}
