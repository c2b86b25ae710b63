/*
 * Wraps the Java Analytics class of the Android library behind static C# members, so Unity code
 * can call it without touching JNI. Most public methods pass straight to a private underscore
 * method, which makes one static call on a lazily created AndroidJavaClass handle. Label
 * dictionaries and EventInfo objects are first turned into Java objects by Util.Marshall. The
 * Configuration wrapper is built once and cached. Start writes three persistent labels through
 * that Configuration and only then calls the Java start method with Unity's current activity.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace ComScore
{
    //Wrapper class to hold all native calls to aar library
    public class Analytics
    {

        #region Fields

        /// <summary>
        /// Cached wrapper behind the Configuration property. It is static, so every caller shares
        /// one instance for the life of the app domain.
        /// </summary>
        private static Configuration configuration;

        #endregion

        #region Properties

        //Static Propeties
        public static Configuration Configuration
        {
            get
            {
                // Built lazily, so the Java getConfiguration call runs on the first read of
                // Configuration, which may be inside Start.
                if (configuration == null)
                {
                    // The Java configuration object is fetched once; later reads reuse this
                    // wrapper and make no further getConfiguration call.
                    configuration = new Configuration(_GetConfiguration());
                }
                return configuration;
            }
        }
        /// <summary>
        /// Not cached: each read of Version makes a new JNI call to getVersion.
        /// </summary>
        public static string Version { get { return _Version(); } }
        public static string VceVersion { get { return VCE.SDKVersion; } }
        public static VCE SharedVceInstance { get { return VCE.SharedInstance();} }
        public static LogLevel LogLevel 
        { 
            get 
            {
                // The int from Java is cast with no range check, so a value with no matching
                // LogLevel member comes through as an unnamed enum value.
                return (LogLevel) _LogLevel();
            }
            set 
            {
                // The enum's numeric value is what Java receives, so the C# LogLevel numbering
                // must match the Java log level constants.
                _SetLogLevel((int)value);
            } 
        }
        private static string className = "com.comscore.Analytics";
        private static AndroidJavaClass javaClass;
        /// <summary>
        /// Creates the AndroidJavaClass for className on first use and keeps it in the static
        /// field, so every later call reuses one JNI class handle.
        /// </summary>
        private static AndroidJavaClass JavaClass
        {
            get
            {
                if (javaClass == null)
                    javaClass = new AndroidJavaClass(className);
                return javaClass;
            }
        }
        /// <summary>
        /// Raw JNI class pointer taken from the cached handle, for code that needs to call JNI
        /// directly.
        /// </summary>
        private static IntPtr JavaRawCls
        {
            get
            {
                return JavaClass.GetRawClass();
            }
        }

        #endregion

        #region Methods

        private static string _Version()
        {
            return JavaClass.CallStatic<string>("getVersion");
        }
        
        private static int _LogLevel()
        {
            return JavaClass.CallStatic<int>("getLogLevel");
        }

        private static void _SetLogLevel(int level)
        {
            JavaClass.CallStatic("setLogLevel", level);
        }

        public static void NotifyViewEvent()
        {
            _NotifyViewEvent();
        }

        public static void NotifyViewEvent(EventInfo eventInfo)
        {
            // All three NotifyViewEvent overloads reach the same Java method name; with an
            // argument, the Java overload that runs depends on the object Util.Marshall builds.
            _NotifyViewEventWithEventInfo(Util.Marshall(eventInfo));
        }

        public static void NotifyViewEvent(Dictionary<string, string> labels)
        {
           _NotifyViewEventWithLabels(Util.Marshall(labels));
        }

        public static void NotifyHiddenEvent()
        {
            _NotifyHiddenEvent();
        }
        public static void NotifyHiddenEvent(EventInfo eventInfo)
        {
            _NotifyHiddenEventWithEventInfo(Util.Marshall(eventInfo));
        }

        public static void NotifyHiddenEvent(Dictionary<string, string> labels)
        {
           _NotifyHiddenEventWithLabels(Util.Marshall(labels));
        }

        public static void Aggregate(Dictionary<string, string> labels)
        {
            _AggregateWithLabels(Util.Marshall(labels));
        }

        public static void Aggregate(EventInfo eventInfo)
        {
            _AggregateWithEventInfo(Util.Marshall(eventInfo));
        }

        /// <summary>
        /// No setter and no caching: each read asks Java again and converts the result with
        /// Util.ToDictionary, and this property offers no way to send edits back.
        /// </summary>
        public static Dictionary<string, string> TrackingProperties
        {
            get
            {
                return Util.ToDictionary(_TrackingProperties());
            }
        }

        public static void NotifyUserInteraction()
        {
            _NotifyUserInteraction();
        }

        public static void NotifyUxActive()
        {
            _NotifyUxActive();
        }

        public static void NotifyUxInactive()
        {
            _NotifyUxInactive();
        }

        public static void NotifyEnterForeground()
        {
            _NotifyEnterForeground();
        }

        public static void NotifyExitForeground()
        {
            _NotifyExitForeground();
        }

        public static void UpdateUsageProperties()
        {
            _UpdateUsageProperties();
        }

        public static void FlushOfflineCache()
        {
            _FlushOfflineCache();
        }

        public static void Start()
        {
            // The three labels are written before _Start, so the Java side already holds them when
            // start runs. Reading Configuration here may be its first read, which builds the
            // wrapper.
            Configuration.SetPersistentLabel("ns_ap_cv", Connector.Version);
            Configuration.SetPersistentLabel("ns_ap_pfm", Connector.PlatformName);
            Configuration.SetPersistentLabel("ns_ap_pv", Application.unityVersion);
            _Start();
        }

        public static void ClearInternalData()
        {
            _ClearInternalData();
        }

        public static void ClearOfflineCache()
        {
            _ClearOfflineCache();
        }

        private static void _NotifyViewEvent()
        {
            JavaClass.CallStatic("notifyViewEvent");
        }
        
        private static void _NotifyViewEventWithEventInfo(AndroidJavaObject eventInfo)
        {
            JavaClass.CallStatic("notifyViewEvent", eventInfo);
        }
        
        private static void _NotifyViewEventWithLabels(AndroidJavaObject labels)
        {
            JavaClass.CallStatic("notifyViewEvent", labels);
        }

        private static void _NotifyHiddenEvent()
        {
            JavaClass.CallStatic("notifyHiddenEvent");
        }

        private static void _NotifyHiddenEventWithEventInfo(AndroidJavaObject eventInfo)
        {
            JavaClass.CallStatic("notifyHiddenEvent", eventInfo);
        }

        private static void _NotifyHiddenEventWithLabels(AndroidJavaObject labels){
            JavaClass.CallStatic("notifyHiddenEvent", labels);
        }

        private static void _AggregateWithLabels(AndroidJavaObject labels)
        {
            JavaClass.CallStatic("aggregate", labels);
        }

        private static void _AggregateWithEventInfo(AndroidJavaObject eventInfo)
        {
            JavaClass.CallStatic("aggregate", eventInfo);
        }

        private static AndroidJavaObject _TrackingProperties()
        {
            return JavaClass.CallStatic<AndroidJavaObject>("getTrackingProperties");
        }
        
        private static void _NotifyUserInteraction()
        {
            JavaClass.CallStatic("notifyUserInteraction");
        }

        private static void _NotifyUxActive()
        {
            JavaClass.CallStatic("notifyUxActive");
        }

        private static void _NotifyUxInactive()
        {
            JavaClass.CallStatic("notifyUxInactive");
        }

        private static void _NotifyEnterForeground()
        {
            JavaClass.CallStatic("notifyEnterForeground");
        }

        private static void _NotifyExitForeground()
        {
            JavaClass.CallStatic("notifyExitForeground");
        }

        private static void _UpdateUsageProperties()
        {
            JavaClass.CallStatic("updateUsageProperties");
        }

        private static void _FlushOfflineCache()
        {
            JavaClass.CallStatic("flushOfflineCache");
        }

        private static void _Start()
        {
            // The using block disposes only the UnityPlayer class handle once the start call
            // returns; the activity is read from it inside the block.
            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The Java start method receives the running Unity activity, taken from the static
                // currentActivity field of UnityPlayer.
                JavaClass.CallStatic("start", UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"));
            }
        }

        private static AndroidJavaObject _GetConfiguration()
        {
            // Called only from the Configuration getter, and only while the cached field is still
            // null.
            return JavaClass.CallStatic<AndroidJavaObject>("getConfiguration");
        }

        private static void _ClearInternalData()
        {
            JavaClass.CallStatic("clearInternalData");
        }

        private static void _ClearOfflineCache()
        {
            JavaClass.CallStatic("clearOfflineCache");
        }

        #endregion
    }
}
