/*
 * Sends Adjust events for in-app purchases, Facebook login, ad views and store purchases. It
 * subscribes static and instance handlers to game-wide events in Awake and removes them in
 * OnDestroy. One component is kept as a static singleton, and its inspector list maps product ids
 * to extra event tokens. Every handler funnels into the four-argument TrackEvent, which attaches
 * revenue only on the purchase path.
 */
using System;
using UnityEngine;
using com.adjust.sdk;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace com.adjust.sdk {
    public class AdjustEventTracker : MonoBehaviour
    {
        [System.Serializable]
        public class InAppPurchaseEventInfo
        {
            public string productId;
            public string eventToken;
        }

        private static AdjustEventTracker instance;
        
        /// <summary>
        /// Read through the singleton. The first non-null entry whose productId matches wins, so
        /// later duplicates are ignored.
        /// </summary>
        public List<InAppPurchaseEventInfo> inAppPurchaseEventInfoList = new List<InAppPurchaseEventInfo>();
        
        private const string
            EventToken_InAppPurchase = "YOUR_ADJUST_EVENT_TOKEN_IN_APP_PURCHASE",
            EventToken_FacebookConnect = "YOUR_ADJUST_EVENT_TOKEN_FACEBOOK_CONNECT",
            EventToken_WatchInterstitialAds = "YOUR_ADJUST_EVENT_TOKEN_WATCH_INTERSTITIAL_ADS",
            EventToken_WatchRewardedAds = "YOUR_ADJUST_EVENT_TOKEN_WATCH_REWARDED_ADS",
            EventToken_WatchRewardedAds_RevivePlayer = "YOUR_ADJUST_EVENT_TOKEN_WATCH_REWARDED_ADS_REVIVE_PLAYER",
            EventToken_WatchRewardedAds_DoubleReward = "YOUR_ADJUST_EVENT_TOKEN_WATCH_REWARDED_ADS_DOUBLE_REWARD",
            EventToken_StorePurchase_AnyItem = "YOUR_ADJUST_EVENT_TOKEN_STORE_PURCHASE_ANY_ITEM",
            EventToken_StorePurchase_AnyCostume = "YOUR_ADJUST_EVENT_TOKEN_STORE_PURCHASE_ANY_COSTUME";
        
        private void Awake()
        {
            // Make this singleton.
            if (instance != null && instance != this)
            {
                // A second instance destroys its whole GameObject and returns before subscribing,
                // so only the first instance registers handlers.
                Destroy(gameObject);
                return;
            }
            
            instance = this;

            IAPManager.PurchaseCompletedEvent += OnIAPPurchaseCompleted;
            FacebookGameServicesManager.LoginCompletedEvent += TrackFacebookConnect;
            MobileAdsManager.InterstitialAdShownEvent += TrackWatchInterstitialAds;
            MobileAdsManager.RewardedVideoShownEvent += TrackWatchRewardedAds;
            ConsumableItemDetailsPanelController.ItemPurchasedEvent +=
                OnConsumableItemPurchasedEvent;

            CostumeDetailsPanelController.ItemPurchasedEvent +=
                OnCostumePurchasedEvent;
        }

        void OnDestroy()
        {
            IAPManager.PurchaseCompletedEvent -= OnIAPPurchaseCompleted;
            FacebookGameServicesManager.LoginCompletedEvent -= TrackFacebookConnect;
            MobileAdsManager.InterstitialAdShownEvent -= TrackWatchInterstitialAds;
            MobileAdsManager.RewardedVideoShownEvent -= TrackWatchRewardedAds;

            ConsumableItemDetailsPanelController.ItemPurchasedEvent -=
                OnConsumableItemPurchasedEvent;
            CostumeDetailsPanelController.ItemPurchasedEvent -=
                OnCostumePurchasedEvent;
        }
        
        /// <summary>
        /// Every valid purchase sends the generic purchase event with revenue. A product listed in
        /// inAppPurchaseEventInfoList also sends its own event with the same revenue, so a mapped
        /// product yields two events and an unmapped one yields one.
        /// </summary>
        private static void TrackInAppPurchase(string productId, double amount, string currency)
        {
            TrackEvent(EventToken_InAppPurchase, amount, currency);
            
            var info = GetInAppPurchaseEventInfo(productId);

            if (info != null)
            {
                TrackEvent(info.eventToken, amount, currency);
            }
        }

        /// <summary>
        /// Only a successful login, where isLogin is true, is tracked.
        /// </summary>
        private static void TrackFacebookConnect(bool isLogin) 
        {
            if (isLogin)
            {
                TrackEvent(EventToken_FacebookConnect);
            }
        }

        private static void TrackWatchInterstitialAds()
        {
            TrackEvent(EventToken_WatchInterstitialAds);
        }

        /// <summary>
        /// Always sends the generic rewarded-ad event, plus one purpose-specific event for
        /// RevivePlayer or DoubleReward; any other purpose sends only the generic event.
        /// </summary>
        private static void TrackWatchRewardedAds(RewardedAdsPurpose purpose)
        {
            TrackEvent(EventToken_WatchRewardedAds);

            if (purpose == RewardedAdsPurpose.RevivePlayer)
            {
                TrackEvent(EventToken_WatchRewardedAds_RevivePlayer);
            }
            else if (purpose == RewardedAdsPurpose.DoubleReward)
            {
                TrackEvent(EventToken_WatchRewardedAds_DoubleReward);
            }
        }

        private static void TrackEvent(string eventToken)
        {
            // The zero amount and null currency are never used, because setRevenue is false.
            TrackEvent(eventToken, false, 0, null);
        }

        private static void TrackEvent(string eventToken, double amount, string currency)
        {
            TrackEvent(eventToken, true, amount, currency);
        }

        /// <summary>
        /// Builds one AdjustEvent per call and sets revenue only when setRevenue is true.
        /// </summary>
        private static void TrackEvent(string eventToken, bool setRevenue, double amount, string currency)
        {
            var adjustEvent = new AdjustEvent(eventToken);

            if (setRevenue)
            {
                adjustEvent.setRevenue(amount, currency);
            }
            
            Adjust.trackEvent(adjustEvent);
        }

        private static InAppPurchaseEventInfo GetInAppPurchaseEventInfo(string productId)
        {
            // Returns null before any instance has run Awake, so purchase tracking then sends only
            // the generic event.
            if (instance == null)
            {
                return null;
            }

            if (instance.inAppPurchaseEventInfoList == null)
            {
                return null;
            }

            for (var i = 0; i < instance.inAppPurchaseEventInfoList.Count; i++)
            {
                var info = instance.inAppPurchaseEventInfoList[i];

                if (info != null)
                {
                    if (info.productId == productId)
                    {
                        return info;
                    }
                }
            }

            return null;
        }
        
        void OnIAPPurchaseCompleted(IAPProductInfo productInfo, bool validPurchase)
        {
            // Purchases reported as invalid send nothing.
            if (validPurchase == false) return;

            var metadata = productInfo.product.metadata;
            // localizedPrice is cast to double for the revenue call, and the currency is the
            // store's ISO code.
            TrackInAppPurchase(productInfo.productId, (double) metadata.localizedPrice, metadata.isoCurrencyCode);
        }

        void OnConsumableItemPurchasedEvent()
        {
            TrackEvent(EventToken_StorePurchase_AnyItem);
        }

        void OnCostumePurchasedEvent()
        {
            TrackEvent(EventToken_StorePurchase_AnyCostume);
        }
    }
}
