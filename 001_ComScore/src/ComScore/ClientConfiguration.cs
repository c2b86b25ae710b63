/*
 * Reads and edits the settings of one Java client configuration object from C#. Every property and
 * method goes through a private helper that makes one JNI call on the held instance. Because this
 * class never assigns instance, it must already point to a Java ClientConfiguration before any
 * member is used. Values are not cached: each property read is a new call into Java. Results are
 * converted on the way back: ints become enums, and maps and lists go through Util.ToDictionary or
 * Util.ToArray. The dictionary setter works the other way, using Util.Marshall.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ComScore
{
    public class ClientConfiguration
    {
        /// <summary>
        /// Name of the Java class used for the shared static class handle.
        /// </summary>
        private static string className = "com.comscore.ClientConfiguration";
        /// <summary>
        /// Static and protected: created once on first use, and shared by all instances and by
        /// derived classes.
        /// </summary>
        protected static AndroidJavaClass javaClass;
        /// <summary>
        /// The Java object every member acts on. While it is null, each property or method throws a
        /// NullReferenceException at its instance.Call.
        /// </summary>
        protected AndroidJavaObject instance;
        /// <summary>
        /// Starts as an empty string and is not changed in this class. Its value is passed to every
        /// helper as the uuid argument.
        /// </summary>
        protected string _UUID = string.Empty;

        #region Dispose

        /// <summary>
        /// Lazily creates the AndroidJavaClass handle the first time it is read and keeps it in the
        /// static field.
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
        /// The finalizer only drops the C# reference to the Java object; it does not dispose it.
        /// </summary>
        ~ClientConfiguration()
        {
            instance = null;
        }
        #endregion

        #region JavaInstance
        /// <summary>
        /// Gives out the same Java object the members use, so calls made through it change the
        /// state this wrapper reads.
        /// </summary>
        public AndroidJavaObject JavaInstance
        {
            get
            {
                return instance;
            }
        }
        #endregion

        #region Properties

        public string UUID { get { return _UUID; } }

        
        /// <summary>
        /// Each getter here reads the value live from Java on every access, so two reads can differ
        /// if the Java object changed in between.
        /// </summary>
        public string LiveEndpointUrl { get { return _SCORClientConfig_GetLiveEndpointURL(UUID); } }
        public string OfflineFlushEndpointUrl { get { return _SCORClientConfig_GetOfflineFlushEndpointURL(UUID); } }
        /// <summary>
        /// Java returns an int and it is cast without a range check, so an unknown mode arrives as
        /// an unnamed enum value.
        /// </summary>
        public LiveTransmissionMode LiveTransmissionMode { get { return (LiveTransmissionMode) _SCORClientConfig_GetLiveTransmissionMode(UUID); } }
        public OfflineCacheMode OfflineCacheMode { get { return (OfflineCacheMode) _SCORClientConfig_GetOfflineCacheMode(UUID); } }
        /// <summary>
        /// Reading this gives a dictionary converted from the Java map at that moment. Changing
        /// that dictionary has no effect until it is assigned back through the setter.
        /// </summary>
        public Dictionary<string, string> PersistentLabels 
        { 
            get { return Util.ToDictionary(_SCORClientConfig_GetPersistentLabels(UUID)); }
            // Marshals the whole dictionary and passes it to the Java setPersistentLabels method
            // in one call.
            set { _SCORClientConfig_SetPersistentLabels(UUID, Util.Marshall(value)); }
        }
        public Dictionary<string, string> StartLabels { get { return Util.ToDictionary(_SCORClientConfig_GetStartLabels(UUID)); } }
        /// <summary>
        /// The Java list is converted to a string array in the order Java returns it.
        /// </summary>
        public string[] LabelOrder { get { return Util.ToArray(_SCORClientConfig_GetLabelOrder(UUID)); } }
        public string ApplicationName { get { return _SCORClientConfig_GetApplicationName(UUID); } }
        public string ApplicationVersion { get { return _SCORClientConfig_GetApplicationVersion(UUID); } }
        public UsagePropertiesAutoUpdateMode UsagePropertiesAutoUpdateMode { get { return (UsagePropertiesAutoUpdateMode) _SCORClientConfig_GetUsagePropertiesAutoUpdateMode(UUID); } }
        public int UsagePropertiesAutoUpdateInterval { get { return _SCORClientConfig_GetUsagePropertiesAutoUpdateInterval(UUID); } }
        public int CacheMaxMeasurements { get { return _SCORClientConfig_GetCacheMaxMeasurements(UUID); } }
        public int CacheMaxBatchFiles { get { return _SCORClientConfig_GetCacheMaxBatchFiles(UUID); } }
        public int CacheMaxFlushesInARow { get { return _SCORClientConfig_GetCacheMaxFlushesInARow(UUID); } }
        public int CacheMinutesToRetry { get { return _SCORClientConfig_GetCacheMinutesToRetry(UUID); } }
        public int CacheMeasurementExpiry { get { return _SCORClientConfig_GetCacheMeasurementExpiry(UUID); } }
        public int CacheFlushingInterval { get { return _SCORClientConfig_GetCacheFlushingInterval(UUID); } }
        /// <summary>
        /// Maps to the Java isVce getter. Its lowercase name differs from the other properties and
        /// is part of the public surface.
        /// </summary>
        public bool isVce { get { return _SCORClientConfig_GetVce(UUID); } }
        public bool HttpRedirectCaching { get { return _SCORClientConfig_GetHTTPRedirectCaching(UUID); } }
        public bool KeepAliveMeasurement { get { return _SCORClientConfig_GetKeepAliveMeasurement(UUID); } } 
        public bool SecureTransmission { get { return _SCORClientConfig_GetSecureTransmission(UUID); } }
        #endregion

        #region Methods
        /// <summary>
        /// Sets a single label through Java, without building or sending the whole persistent label
        /// map.
        /// </summary>
        public void SetPersistentLabel(string name, string value)
        {
            _SCORClientConfig_SetPersistentLabel(UUID, name, value);
        }

        /// <summary>
        /// Returns whatever Java getPersistentLabel gives for that name. Nothing is checked or
        /// defaulted on the C# side.
        /// </summary>
        public String GetPersistentLabel(string name)
        {
            return _SCORClientConfig_PersistentLabelWithName(UUID, name);
        }

        public void RemovePersistentLabel(string name)
        {
            _SCORClientConfig_RemovePersistentLabelWithName(UUID, name);
        }

        public void RemoveAllPersistentLabels()
        {
            _SCORClientConfig_RemoveAllPersistentLabels(UUID);
        }

        /// <summary>
        /// The check runs in Java against the labels it currently holds, so the result reflects
        /// label changes made through any path.
        /// </summary>
        public bool ContainsPersistentLabel(string name)
        {
            return _SCORClientConfig_ContainsPersistentLabel(UUID, name);
        }

        public bool ContainsStartLabel(string name)
        {
            return _SCORClientConfig_ContainsStartLabel(UUID, name);
        }
        #endregion

        #region Operations

        #region Public www:

        /// <summary>
        /// Each helper takes a uuid argument, but the call it makes depends only on instance.
        /// </summary>
        private String _SCORClientConfig_GetLiveEndpointURL(String uuid)
        {
            return instance.Call<string>("getLiveEndpointUrl");
        }

        private String _SCORClientConfig_GetOfflineFlushEndpointURL(String uuid)
        {
            return instance.Call<string>("getOfflineFlushEndpointUrl");
        }

        private int _SCORClientConfig_GetLiveTransmissionMode(String uuid)
        {
            return instance.Call<int>("getLiveTransmissionMode");
        }

        private int _SCORClientConfig_GetOfflineCacheMode(String uuid)
        {
            return instance.Call<int>("getOfflineCacheMode");
        }

        /// <summary>
        /// The Java map comes back as an AndroidJavaObject, and the PersistentLabels getter
        /// converts it with Util.ToDictionary.
        /// </summary>
        private AndroidJavaObject _SCORClientConfig_GetPersistentLabels(string uuid)
        {
            AndroidJavaObject retValue = instance.Call<AndroidJavaObject>("getPersistentLabels");
            return retValue;
        }

        private void _SCORClientConfig_SetPersistentLabels(string uuid, AndroidJavaObject labels)
        {
            instance.Call("setPersistentLabels", labels);
        }

        private AndroidJavaObject _SCORClientConfig_GetStartLabels(string uuid)
        {
            AndroidJavaObject retValue =  instance.Call<AndroidJavaObject>("getStartLabels");
            return retValue;
        }

        private AndroidJavaObject _SCORClientConfig_GetLabelOrder(String uuid)
        {
            AndroidJavaObject retValue = instance.Call<AndroidJavaObject>("getLabelOrder");
            return retValue;
        }

        private String _SCORClientConfig_GetApplicationName(String uuid)
        {
            return instance.Call<string>("getApplicationName");
        }

        private String _SCORClientConfig_GetApplicationVersion(String uuid)
        {
            return instance.Call<string>("getApplicationVersion");
        }

        private int _SCORClientConfig_GetUsagePropertiesAutoUpdateMode(String uuid)
        {
            return instance.Call<int>("getUsagePropertiesAutoUpdateMode");
        }

        private int _SCORClientConfig_GetUsagePropertiesAutoUpdateInterval(string uuid)
        {
            return instance.Call<int>("getUsagePropertiesAutoUpdateInterval");
        }

        private int _SCORClientConfig_GetCacheMaxMeasurements(string uuid)
        {
            return instance.Call<int>("getCacheMaxMeasurements");
        }

        private int _SCORClientConfig_GetCacheMaxBatchFiles(string uuid)
        {
            return instance.Call<int>("getCacheMaxBatchFiles");
        }

        private int _SCORClientConfig_GetCacheMaxFlushesInARow(string uuid)
        {
            return instance.Call<int>("getCacheMaxFlushesInARow");
        }

        private int _SCORClientConfig_GetCacheMinutesToRetry(string uuid)
        {
            return instance.Call<int>("getCacheMinutesToRetry");
        }

        private int _SCORClientConfig_GetCacheMeasurementExpiry(string uuid)
        {
            return instance.Call<int>("getCacheMeasurementExpiry");
        }

        private int _SCORClientConfig_GetCacheFlushingInterval(string uuid)
        {
            return instance.Call<int>("getCacheFlushingInterval");
        }

        /// <summary>
        /// The Java getter is isKeepAliveEnabled, which does not match the C# property name
        /// KeepAliveMeasurement.
        /// </summary>
        private bool _SCORClientConfig_GetKeepAliveMeasurement(string uuid)
        {
            return instance.Call<bool>("isKeepAliveEnabled");
        }

        private bool _SCORClientConfig_GetSecureTransmission(string uuid)
        {
            return instance.Call<bool>("isSecureTransmission");
        }

        private bool _SCORClientConfig_GetVce(string uuid)
        {
            return instance.Call<bool>("isVce");
        }

        private bool _SCORClientConfig_GetHTTPRedirectCaching(string uuid)
        {
            return instance.Call<bool>("isHttpRedirectCaching");
        }
#endregion

#region Public

        /// <summary>
        /// Passes the name and value as two Java string arguments to setPersistentLabel.
        /// </summary>
        private void _SCORClientConfig_SetPersistentLabel(string uuid, string name, string value)
        {
            instance.Call("setPersistentLabel", name, value);
        }

        private string _SCORClientConfig_PersistentLabelWithName(string uuid, string name)
        {
            return instance.Call<string>("getPersistentLabel", name);
        }

        private void _SCORClientConfig_RemovePersistentLabelWithName(string uuid, string name)
        {
            instance.Call("removePersistentLabel", name);
        }

        private void _SCORClientConfig_RemoveAllPersistentLabels(string uuid)
        {
            instance.Call("removeAllPersistentLabels");
        }

        private bool _SCORClientConfig_ContainsPersistentLabel(string uuid, string name)
        {
            return instance.Call<bool>("containsPersistentLabel", name);
        }

        private bool _SCORClientConfig_ContainsStartLabel(string uuid, string name)
        {
            return instance.Call<bool>("containsStartLabel", name);
        }

        #endregion

        #endregion
    }
}
