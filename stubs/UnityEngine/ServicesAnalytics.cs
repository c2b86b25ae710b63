// Stand-in for Unity's UnityEngine.Analytics.Analytics (analytics service stand-in: events are recorded, nothing is sent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> recordedCustomEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();
        public static readonly List<(string productId, decimal amount, string currency)> recordedTransactions = new List<(string, decimal, string)>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) throw new ArgumentException("Cannot set custom event name to an empty or null string");
            var data = eventData == null ? null : new Dictionary<string, object>(eventData);
            recordedCustomEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            // This stub always returns Ok; Unity can report results such as NotInitialized,
            // AnalyticsDisabled or TooManyItems instead.
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            recordedTransactions.Add((productId, amount, currency));
            return AnalyticsResult.Ok;
        }
    }
}
