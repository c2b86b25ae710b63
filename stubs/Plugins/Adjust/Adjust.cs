// Stand-in for the Adjust Unity SDK (com.adjust.sdk: Adjust, AdjustConfig, AdjustEvent): records the start config and tracked events, sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress
    }

    public class Adjust : MonoBehaviour
    {
        // Prefab settings, read by AdjustInitializer.
        public string appToken = "{Your App Token}";
        public AdjustEnvironment environment = AdjustEnvironment.Sandbox;
        public AdjustLogLevel logLevel = AdjustLogLevel.Info;
        public bool sendInBackground;
        public bool eventBuffering;
        public bool launchDeferredDeeplink = true;

        // What the game gave the SDK.
        public static readonly List<AdjustConfig> StartedConfigs = new List<AdjustConfig>();
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        /// <summary>
        /// Appends the config, again on every call, and goes no further; the Adjust SDK hands the
        /// config to its native SDK to start tracking, which this stub never does.
        /// </summary>
        public static void start(AdjustConfig adjustConfig)
        {
            StartedConfigs.Add(adjustConfig);
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            TrackedEvents.Add(adjustEvent);
        }
    }

    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly AdjustEnvironment environment;
        public readonly bool allowSuppressLogLevel;
        public AdjustLogLevel? logLevel;
        public bool? sendInBackground;
        public bool? eventBufferingEnabled;
        public bool launchDeferredDeeplink;

        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
            this.allowSuppressLogLevel = allowSuppressLogLevel;
        }

        public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
        public void setSendInBackground(bool sendInBackground) { this.sendInBackground = sendInBackground; }
        public void setEventBufferingEnabled(bool eventBufferingEnabled) { this.eventBufferingEnabled = eventBufferingEnabled; }
        public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink) { this.launchDeferredDeeplink = launchDeferredDeeplink; }
    }

    public class AdjustEvent
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }
}
