using System;
using UnityEngine;
using com.adjust.sdk;

namespace com.adjust.sdk {
    /// <summary>
    /// Starts the Adjust SDK with the prefab's settings but an app token from this component.
    /// </summary>
    [RequireComponent(typeof(Adjust))]
    public class AdjustInitializer : MonoBehaviour {
        private Adjust adjustBehaviour;

        // Overrides default app token fetched from the prefab used to initialize the SDK.
        public string AppTokenAndroid = String.Empty;

        public string AppTokenIOS = String.Empty;


        private void Awake() {
            adjustBehaviour = gameObject.GetComponent<Adjust>();
            // The current platform's token replaces the prefab's.
#if UNITY_IOS
            adjustBehaviour.appToken = AppTokenIOS;
#else
            adjustBehaviour.appToken = AppTokenAndroid;
#endif

            AdjustConfig adjustConfig = new AdjustConfig(
                    adjustBehaviour.appToken,
                    adjustBehaviour.environment,
                    adjustBehaviour.logLevel == AdjustLogLevel.Suppress); // Utilize the prefab parameters

            // Change the log level.
            adjustConfig.setLogLevel(adjustBehaviour.logLevel);
            // Send in background.
            adjustConfig.setSendInBackground(adjustBehaviour.sendInBackground);
            // Enable event buffering.
            adjustConfig.setEventBufferingEnabled(adjustBehaviour.eventBuffering);
            adjustConfig.setLaunchDeferredDeeplink(adjustBehaviour.launchDeferredDeeplink);

            // Start Adjust SDK.
            Adjust.start(adjustConfig);
        }
    }
}
