/*
 * Sends Unity Analytics custom events for level start, completion, failure, quit and revive, and
 * records store transactions from Unity IAP purchase arguments. Each level method builds a fresh
 * parameter dictionary. Start and completion also use event names that embed the level number, so
 * each level shows up as its own event.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class CustomAnalyticsManager
{
    private const string 
        LevelCompletedEvent = "Level Completed",
        LevelFailedEvent = "Level Failed",
        LevelQuitEvent = "Level Quit",
        LevelReviveEvent = "Level Revive",
        PrefixLevelStartedEvent = "Level Started ",
        PrefixLevelCompletedEvent = "Level Completed ";

    public static void SendLevelStartedEvent(int level)
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>
        {
            { "level", level }
        };
        
        // The name is the prefix plus the level, so level 3 gives "Level Started 3". No shared
        // started event is sent, so level-start totals come only from the per-level names.
        Analytics.CustomEvent(PrefixLevelStartedEvent + level, eventParams);
    }
    
    public static void SendLevelCompletedEvent(int level, float playTime, int revivalCount)
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>
        {
            { "level", level },
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };
        
        // Completion is reported twice with the same parameters: once under the name shared by all
        // levels and once under a per-level name such as "Level Completed 3".
        Analytics.CustomEvent(LevelCompletedEvent, eventParams);
        Analytics.CustomEvent(PrefixLevelCompletedEvent + level, eventParams);
    }
    
    public static void SendLevelFailedEvent(int level, float playTime, int revivalCount)
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>
        {
            { "level", level },
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };
        
        // Failure goes only under the shared name, and the level is carried in the parameters
        // instead; quit below works the same way.
        Analytics.CustomEvent(LevelFailedEvent, eventParams);
    }
    
    public static void SendLevelQuitEvent(int level, float playTime, int revivalCount)
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>
        {
            { "level", level },
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };
        
        Analytics.CustomEvent(LevelQuitEvent, eventParams);
    }
    
    public static void SendLevelReviveEvent(int level)
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>
        {
            { "level", level }
        };
        
        Analytics.CustomEvent(LevelReviveEvent, eventParams);
    }

    public static void RecordTransaction(PurchaseEventArgs args)
    {
        // Takes the product's store id, localized price and ISO currency code from the purchase
        // arguments, so the purchased product must carry store metadata.
        Analytics.Transaction(
            args.purchasedProduct.definition.id, 
            args.purchasedProduct.metadata.localizedPrice,
            args.purchasedProduct.metadata.isoCurrencyCode);
    }
}
