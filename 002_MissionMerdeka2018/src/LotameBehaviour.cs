/*
 * Subscribes to rewarded-video, login and purchase events in Start and unsubscribes in OnDestroy.
 * Each event is forwarded to LotameManager with its arguments ignored, so a failed login or an
 * invalid purchase is reported too.
 */
using UnityEngine;

public class LotameBehaviour : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

		MobileAdsManager.RewardedVideoCompletedEvent += OnWatchAds;
		FacebookGameServicesManager.LoginCompletedEvent += OnAppLogin;
		IAPManager.PurchaseCompletedEvent += OnIAPPurchase;
	}

	void OnDestroy()
	{
		MobileAdsManager.RewardedVideoCompletedEvent -= OnWatchAds;
		FacebookGameServicesManager.LoginCompletedEvent -= OnAppLogin;
		IAPManager.PurchaseCompletedEvent -= OnIAPPurchase;
	}

	void OnWatchAds()
	{
		LotameManager.OnWatchAds();
	}

	void OnAppLogin(bool isLogin)
	{
		LotameManager.OnAppLogin();
	}

    void OnIAPPurchase(IAPProductInfo info, bool valid)
	{
		LotameManager.OnIAPPurchase();
	}
}
