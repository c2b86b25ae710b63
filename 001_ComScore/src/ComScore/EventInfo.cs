/*
 * Wraps a Java EventInfo object that the constructor creates, and exposes its general labels and
 * its per-publisher labels to C#. Each public method forwards to a private helper that makes one
 * JNI call by Java method name on that object. Label maps are converted with Util.Marshall on the
 * way in and Util.ToDictionary on the way out. A static dictionary and two static helpers also
 * manage Java EventInfo objects under generated GUID keys.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;

namespace ComScore
{
    public class EventInfo
    {
        // ---------------------------------------------------------------
        //
        // CONSTANTS
        //
        // ---------------------------------------------------------------
        static string className = "com.comscore.EventInfo";

        // ---------------------------------------------------------------
        //
        // STATICS
        //
        // ---------------------------------------------------------------
        static private Dictionary<string, AndroidJavaObject> instances = new Dictionary<string, AndroidJavaObject>();
        /// <summary>
        /// Filled lazily by JavaClass and shared by every EventInfo.
        /// </summary>
        static private AndroidJavaClass javaClass = null;

        /// <summary>
        /// Set once by the constructor; each EventInfo owns its own Java object.
        /// </summary>
        private AndroidJavaObject instance;
        private string _UUID = string.Empty;

        // ---------------------------------------------------------------
        //
        // DECONSTRUCTOR
        //
        // ---------------------------------------------------------------
        public EventInfo()
        {
            // Every C# EventInfo creates its own new Java EventInfo, so labels set on one never
            // show up on another.
            instance = new AndroidJavaObject("com.comscore.EventInfo");
        }

        ~EventInfo()
        {
            instance = null;
        }

        // ---------------------------------------------------------------
        //
        // PROPERTIES
        //
        // ---------------------------------------------------------------
        private static AndroidJavaClass JavaClass
        {
            // Creates the class handle on first access and reuses it afterwards.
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
        /// Exposes the wrapped Java object itself, so callers can pass it straight to other Java
        /// APIs.
        /// </summary>
        public AndroidJavaObject JavaInstance
        {
            get { return instance; }
        }

        // ---------------------------------------------------------------
        //
        // P/INVOKE
        //
        // ---------------------------------------------------------------
        private static string _SCOREventInfo_Create()
        {
            // A fresh GUID string is the key, so each call adds a new entry and returns that key.
            string uuid = Guid.NewGuid().ToString();
            AndroidJavaObject instance = new AndroidJavaObject(className);

            // The created Java object is kept only in the static dictionary, not in any instance
            // field.
            instances[uuid] = instance;

            return uuid;
        }

        private static string _SCOREventInfo_Release(string uuid)
        {
            // Assigning null keeps the key but drops its Java object. An unknown key is added with
            // a null value instead of throwing.
            instances[uuid] = null;

            return uuid;
        }

        private AndroidJavaObject _SCOREventInfo_GetLabels(string uuid)
        { return instance.Call<AndroidJavaObject>("getLabels"); }

        private void _SCOREventInfo_SetLabels(AndroidJavaObject labels, string uuid)
        { instance.Call("setLabels", labels); }

        /// <summary>
        /// The one-element object[] is the argument list, so Java receives only name.
        /// </summary>
        private string _SCOREventInfo_GetLabel(string name, string uuid)
        { return instance.Call<string>("getLabel", new object[] { name }); }

        private bool _SCOREventInfo_ContainsLabel(string name, string uuid)
        { return instance.Call<bool>("containsLabel", new object[] { name }); }

        /// <summary>
        /// Name and value go as two separate Java arguments.
        /// </summary>
        private void _SCOREventInfo_SetLabel(string name, string value, string uuid)
        { instance.Call("setLabel", name, value); }

        private void _SCOREventInfo_RemoveLabel(string name, string uuid)
        { instance.Call("removeLabel", name); }

        private void _SCOREventInfo_RemoveAllLabels(string uuid)
        { instance.Call("removeAllLabels"); }

        private void _SCOREventInfo_SetPublisher(string publisherId, string uuid)
        { instance.Call("setPublisher", publisherId); }

        private void _SCOREventInfo_RemovePublisher(string publisherId, string uuid)
        { instance.Call("removePublisher", publisherId); }

        /// <summary>
        /// The one-element object[] makes publisherId the single Java argument.
        /// </summary>
        private bool _SCOREventInfo_ContainsPublisher(string publisherId, string uuid)
        { return instance.Call<bool>("containsPublisher", new object[] { publisherId }); }

        /// <summary>
        /// Publisher id and the marshalled label map go to Java as two arguments.
        /// </summary>
        private void _SCOREventInfo_SetPublisherWithLabels(string publisherId, AndroidJavaObject labels, string uuid)
        { instance.Call("setPublisherLabels", publisherId, labels); }

        /// <summary>
        /// Publisher id, label name and label value go to Java as three separate arguments.
        /// </summary>
        private void _SCOREventInfo_SetPublisherWithLabel(string publisherId, string labelName, string labelValue, string uuid)
        { instance.Call("setPublisherLabel", publisherId, labelName, labelValue); }

        private void _SCOREventInfo_RemoveLabelWithPublisherId(string publisherId, string labelName, string uuid)
        { instance.Call("removePublisherLabel", publisherId, labelName); }

        private void _SCOREventInfo_RemoveAllLabelsForPublisher(string publisherId, string uuid)
        { instance.Call("removeAllPublisherLabels", publisherId); }

        /// <summary>
        /// Returns the raw Java map; GetPublisherLabels converts it.
        /// </summary>
        private AndroidJavaObject _SCOREventInfo_LabelsFromPublisher(string publisherId, string uuid)
        { return instance.Call<AndroidJavaObject>("getPublisherLabels", new object[] { publisherId }); }

        /// <summary>
        /// Publisher id and label name go as two arguments, and the Java result is read as a
        /// string.
        /// </summary>
        private string _SCOREventInfo_GetPublisherLabel(string publisherId, string labelName, string uuid)
        { return instance.Call<string>("getPublisherLabel", publisherId, labelName); }

        private bool _SCOREventInfo_ContainsPublisherLabel(string publisherId, string labelName, string uuid)
        { return instance.Call<bool>("containsPublisherLabel", publisherId, labelName); }

        // ---------------------------------------------------------------
        //
        // FUNCTIONS
        //
        // ---------------------------------------------------------------
        public string UUID
        {
            get { return _UUID; }
        }
		              
        /// <summary>
        /// Reading converts the whole Java map each time. Assigning replaces every general label at
        /// once through setLabels, unlike SetLabel, which changes one.
        /// </summary>
        public Dictionary<string, string> Labels
		{
			get { return Util.ToDictionary(_SCOREventInfo_GetLabels(_UUID)); }
			set { _SCOREventInfo_SetLabels(Util.Marshall(value), _UUID); }
		}
        
        public string GetLabel(string name)
        {
			return _SCOREventInfo_GetLabel(name, _UUID);
        }

        public bool ContainsLabel(string name)
        {
            return _SCOREventInfo_ContainsLabel(name, _UUID);
        }

        /// <summary>
        /// Adds or changes one general label and leaves the rest in place.
        /// </summary>
        public void SetLabel(string name, string value)
        {
            _SCOREventInfo_SetLabel(name, value, _UUID);
        }

		public void RemoveLabel(string labelName)
		{
            _SCOREventInfo_RemoveLabel(labelName, _UUID);
		}

		public void RemoveAllLabels()
		{
			_SCOREventInfo_RemoveAllLabels(_UUID);
		}

		public void SetPublisher(string publisherId)
		{
			_SCOREventInfo_SetPublisher(publisherId, _UUID);
		}

		public void RemovePublisher(string publisherId)
		{
			_SCOREventInfo_RemovePublisher(publisherId, _UUID);
		}

		public bool ContainsPublisher(string publisherId)
		{
			return _SCOREventInfo_ContainsPublisher(publisherId, _UUID);
		}

		/// <summary>
		/// Replaces this publisher's label set with the marshalled dictionary in a single Java
		/// call.
		/// </summary>
		public void SetPublisherLabels(string publisherId, Dictionary<string, string> labels)
		{
			_SCOREventInfo_SetPublisherWithLabels(publisherId, Util.Marshall(labels), _UUID);
		}

		/// <summary>
		/// Changes one label for one publisher without replacing that publisher's other labels.
		/// </summary>
		public void SetPublisherLabel(string publisherId, string labelName, string labelValue)
		{
			_SCOREventInfo_SetPublisherWithLabel(publisherId, labelName, labelValue, _UUID);
		}

		public void RemovePublisherLabel(string publisherId, string labelName)
		{
			_SCOREventInfo_RemoveLabelWithPublisherId(publisherId, labelName, _UUID);
		}

		public void RemoveAllPublisherLabels(string publisherId)
		{
			_SCOREventInfo_RemoveAllLabelsForPublisher(publisherId, _UUID);
		}

		/// <summary>
		/// Converts the Java map returned for this publisher into a C# dictionary.
		/// </summary>
		public Dictionary<string, string> GetPublisherLabels(string publisherId)
		{
			return Util.ToDictionary(_SCOREventInfo_LabelsFromPublisher(publisherId, _UUID));
		}

		public string GetPublisherLabel(string publisherId, string labelName)
		{
			return _SCOREventInfo_GetPublisherLabel(publisherId, labelName, _UUID);
		}

		public bool ContainsPublisherLabel(string publisherId, string labelName)
		{
			return _SCOREventInfo_ContainsPublisherLabel(publisherId, labelName, _UUID);
		}
    }
}
