using UnityEngine;

/// <summary>
/// Runs the Advertisement scene: shows one interstitial, then loads the scene the game was heading
/// to. Ads are shown at most once every MinSecondsBetweenAds.
/// </summary>
public class AdvertisementSceneController : MonoBehaviour
{
    private const float MinSecondsBetweenAds = 120f;

    private static string nextSceneName;
    private static float lastAdShownTime = float.NegativeInfinity;

    private bool hasProceeded;

    /// <summary>
    /// True when ads are not removed, an interstitial is ready and the last one is long enough
    /// ago.
    /// </summary>
    public static bool ShouldShowAds()
    {
        MobileAdsManager adsManager = Singleton<MobileAdsManager>.instance;

        if (adsManager == null || !adsManager.ShouldShowInterstitial() || !adsManager.HasInterstitial())
        {
            return false;
        }

        return Time.realtimeSinceStartup - lastAdShownTime >= MinSecondsBetweenAds;
    }

    public static void GoToAdvertisementScene(string sceneName)
    {
        nextSceneName = sceneName;
        GameSceneManager.GoToScene(ProjectConstants.Scenes.ADVERTISEMENT, false);
    }

    private void Start()
    {
        MobileAdsManager.InterstitialAdClosedEvent += ProceedToNextScene;
        MobileAdsManager.InterstitialAdFailToLoadEvent += ProceedToNextScene;

        lastAdShownTime = Time.realtimeSinceStartup;

        MobileAdsManager adsManager = Singleton<MobileAdsManager>.instance;

        if (adsManager == null || !adsManager.ShowInterstitial())
        {
            ProceedToNextScene();
        }
    }

    private void OnDestroy()
    {
        MobileAdsManager.InterstitialAdClosedEvent -= ProceedToNextScene;
        MobileAdsManager.InterstitialAdFailToLoadEvent -= ProceedToNextScene;
    }

    private void ProceedToNextScene()
    {
        if (hasProceeded)
        {
            return;
        }
        hasProceeded = true;

        string sceneName = string.IsNullOrEmpty(nextSceneName) ? ProjectConstants.Scenes.LEVEL_SELECTION : nextSceneName;
        nextSceneName = null;

        GameSceneManager.GoToScene(sceneName, false);
    }
}
