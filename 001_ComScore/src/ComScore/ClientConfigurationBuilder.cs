/*
 * Base for fluent builders that set up a Java ClientConfiguration.Builder object from C#. Each
 * public setter sends its value to the held Java builder through one JNI call and returns this, so
 * calls can be chained. Enums are sent as their int values, and dictionaries and arrays are
 * marshalled by Util.Marshall first. The class is abstract and never assigns instance, so a
 * deriving class must make it point to a Java builder before any setter is called. The settings
 * pile up on that one Java object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ComScore
{
    /// <summary>
    /// Abstract with a protected constructor, so it can only be used through a subclass, which
    /// supplies the Java builder in instance.
    /// </summary>
    public abstract class ClientConfigurationBuilder
    {
        #region Fields

        /// <summary>
        /// The dollar sign is the JVM binary name form for the nested Builder class inside
        /// ClientConfiguration.
        /// </summary>
        private static string className = "com.comscore.ClientConfiguration$Builder";

        private static AndroidJavaClass javaClass;
        protected AndroidJavaObject instance;
        /// <summary>
        /// Empty until set by a subclass. Every helper receives it as uuid, while the calls go to
        /// instance.
        /// </summary>
        protected string _UUID = string.Empty;

        #endregion

        #region Dispose

        /// <summary>
        /// Does nothing, so instance stays null until a subclass assigns it.
        /// </summary>
        protected ClientConfigurationBuilder()
        {
        }

        /// <summary>
        /// Lazily creates and caches one static handle to the Java Builder class, shared by all
        /// builders.
        /// </summary>
        private static AndroidJavaClass JavaClass
        {
            get
            {
                if (javaClass == null)
                {
                    javaClass = new AndroidJavaClass(className);
                }
                return javaClass;
            }
        }

        /// <summary>
        /// Only clears the C# reference to the Java builder; it does not dispose it.
        /// </summary>
        ~ClientConfigurationBuilder()
        {
            instance = null;
        }
        #endregion

        #region Properties
        public string UUID { get { return _UUID; } }
        #endregion

        #region Methods
        /// <summary>
        /// Chaining works by returning this. The Java builder method's own return value is
        /// discarded, so all settings go onto the same Java object.
        /// </summary>
        public ClientConfigurationBuilder LiveEndpointUrl(String value)
        {
            _SCORClientConfigBuilder_SetLiveEndpointURL(UUID, value);
            return this;
        }

        /// <summary>
        /// Sends the enum's numeric value, so the C# LiveTransmissionMode numbering must match the
        /// Java constants.
        /// </summary>
        public ClientConfigurationBuilder LiveTransmissionMode(LiveTransmissionMode value)
        {
            _SCORClientConfigBuilder_SetLiveTransmissionMode(UUID, (int)value);
            return this;
        }

        public ClientConfigurationBuilder OfflineCacheMode(OfflineCacheMode value)
        {
            _SCORClientConfigBuilder_SetOfflineCacheMode(UUID, (int)value);
            return this;
        }

        /// <summary>
        /// Marshals the whole dictionary into a Java object on each call. Calling it again hands
        /// the builder a new map rather than adding to the old one on the C# side.
        /// </summary>
        public ClientConfigurationBuilder PersistentLabels(Dictionary<string, string> value)
        {
            _SCORClientConfigBuilder_SetPersistentLabels(UUID, Util.Marshall(value));
            return this;
        }

        public ClientConfigurationBuilder StartLabels(Dictionary<string, string> value)
        {
            _SCORClientConfigBuilder_SetStartLabels(UUID, Util.Marshall(value));
            return this;
        }

        /// <summary>
        /// Util.Marshall for a string array yields an IntPtr here, which is passed on to
        /// labelOrder, while the dictionary setters pass an AndroidJavaObject.
        /// </summary>
        public ClientConfigurationBuilder LabelOrder(string[] value)
        {
            _SCORClientConfigBuilder_SetLabelOrder(UUID, Util.Marshall(value));
            return this;
        }

        public ClientConfigurationBuilder ApplicationName(string value)
        {
            _SCORClientConfigBuilder_SetApplicationName(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder ApplicationVersion(string value)
        {
            _SCORClientConfigBuilder_SetApplicationVersion(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder UsagePropertiesAutoUpdateMode(UsagePropertiesAutoUpdateMode value)
        {
            _SCORClientConfigBuilder_SetUsagePropertiesAutoUpdateMode(UUID, (int)value);
            return this;
        }

        /// <summary>
        /// The int is passed through unchanged, with no range or unit check on the C# side. The
        /// same holds for each cache setter below.
        /// </summary>
        public ClientConfigurationBuilder UsagePropertiesAutoUpdateInterval(int value)
        {
            _SCORClientConfigBuilder_SetUsagePropertiesAutoUpdateInterval(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder KeepAliveMeasurement(bool value)
        {
            _SCORClientConfigBuilder_SetKeepAliveMeasurement(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder OfflineFlushEndpointUrl(String value)
        {
            _SCORClientConfigBuilder_SetOfflineFlushEndpointURL(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder CacheMaxMeasurements(int value)
        {
            _SCORClientConfigBuilder_SetCacheMaxMeasurements(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder CacheMaxBatchFiles(int value)
        {
            _SCORClientConfigBuilder_SetCacheMaxBatchFiles(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder CacheMaxFlushesInARow(int value)
        {
            _SCORClientConfigBuilder_SetCacheMaxFlushesInARow(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder CacheMinutesToRetry(int value)
        {
            _SCORClientConfigBuilder_SetCacheMinutesToRetry(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder CacheMeasurementExpiry(int value)
        {
            _SCORClientConfigBuilder_SetCacheMeasurementExpiry(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder CacheFlushingInterval(int value)
        {
            _SCORClientConfigBuilder_SetCacheFlushingInterval(UUID, value);
            return this;
        }

        /// <summary>
        /// Bool settings are sent as Java booleans without any conversion.
        /// </summary>
        public ClientConfigurationBuilder SecureTransmission(bool value)
        {
            _SCORClientConfigBuilder_SetSecureTransmission(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder Vce(bool value)
        {
            _SCORClientConfigBuilder_SetVce(UUID, value);
            return this;
        }

        public ClientConfigurationBuilder HttpRedirectCaching(bool value)
        {
            _SCORClientConfigBuilder_SetHTTPRedirectCaching(UUID, value);
            return this;
        }
        #endregion

        #region Operations

        #region Public
        /// <summary>
        /// Each helper is a single instance.Call with the Java builder method name and the value,
        /// and it returns nothing to its public setter.
        /// </summary>
        private void _SCORClientConfigBuilder_SetLiveEndpointURL(String uuid, String value)
        {
            instance.Call("liveEndpointUrl", value);
        }

        private void _SCORClientConfigBuilder_SetOfflineFlushEndpointURL(String uuid, String value)
        {
            instance.Call("offlineFlushEndpointUrl", value);
        }

        private void _SCORClientConfigBuilder_SetLiveTransmissionMode(String uuid, int value)
        {
            instance.Call("liveTransmissionMode", value);
        }

        private void _SCORClientConfigBuilder_SetOfflineCacheMode(String uuid, int value)
        {
            instance.Call("offlineCacheMode", value);
        }

        /// <summary>
        /// Receives a dictionary that is already marshalled. Its contents are not checked here.
        /// </summary>
        private void _SCORClientConfigBuilder_SetPersistentLabels(string uuid, AndroidJavaObject value)
        {
            instance.Call("persistentLabels", value);
        }

        private void _SCORClientConfigBuilder_SetStartLabels(string uuid, AndroidJavaObject value)
        {
            instance.Call("startLabels", value);
        }

        /// <summary>
        /// The value is a raw pointer from Util.Marshall and is passed to the Java call without any
        /// wrapper.
        /// </summary>
        private void _SCORClientConfigBuilder_SetLabelOrder(String uuid, IntPtr value)
        {
            instance.Call("labelOrder", value);
        }

        private void _SCORClientConfigBuilder_SetApplicationName(String uuid, String value)
        {
            instance.Call("applicationName", value);
        }

        private void _SCORClientConfigBuilder_SetApplicationVersion(String uuid, String value)
        {
            instance.Call("applicationVersion", value);
        }

        private void _SCORClientConfigBuilder_SetUsagePropertiesAutoUpdateMode(String uuid, int value)
        {
            instance.Call("usagePropertiesAutoUpdateMode", value);
        }

        private void _SCORClientConfigBuilder_SetUsagePropertiesAutoUpdateInterval(string uuid, int value)
        {
            instance.Call("usagePropertiesAutoUpdateInterval", value);
        }

        private void _SCORClientConfigBuilder_SetCacheMaxMeasurements(string uuid, int value)
        {
            instance.Call("cacheMaxMeasurements", value);
        }

        private void _SCORClientConfigBuilder_SetCacheMaxBatchFiles(string uuid, int value)
        {
            instance.Call("cacheMaxBatchFiles", value);
        }

        private void _SCORClientConfigBuilder_SetCacheMaxFlushesInARow(string uuid, int value)
        {
            instance.Call("cacheMaxFlushesInARow", value);
        }

        private void _SCORClientConfigBuilder_SetCacheMinutesToRetry(string uuid, int value)
        {
            instance.Call("cacheMinutesToRetry", value);
        }

        private void _SCORClientConfigBuilder_SetCacheMeasurementExpiry(string uuid, int value)
        {
            instance.Call("cacheMeasurementExpiry", value);
        }

        private void _SCORClientConfigBuilder_SetCacheFlushingInterval(string uuid, int value)
        {
            instance.Call("cacheFlushingInterval", value);
        }

        /// <summary>
        /// The Java method is keepAliveMeasurement, while the matching ClientConfiguration getter
        /// reads isKeepAliveEnabled.
        /// </summary>
        private void _SCORClientConfigBuilder_SetKeepAliveMeasurement(string uuid, bool value)
        {
            instance.Call("keepAliveMeasurement", value);
        }

        private void _SCORClientConfigBuilder_SetSecureTransmission(string uuid, bool value)
        {
            instance.Call("secureTransmission", value);
        }

        private void _SCORClientConfigBuilder_SetVce(string uuid, bool value)
        {
            instance.Call("vce", value);
        }

        private void _SCORClientConfigBuilder_SetHTTPRedirectCaching(string uuid, bool value)
        {
            instance.Call("httpRedirectCaching", value);
        }
#endregion

        #endregion
    }
}
