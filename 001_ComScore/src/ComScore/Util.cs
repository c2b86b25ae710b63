using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ComScore
{
    /// <summary>
    /// Converts between C# values and the Java objects the native SDK takes and returns.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Copies the labels into a new java.util.HashMap. A null dictionary gives null.
        /// </summary>
        public static AndroidJavaObject Marshall(Dictionary<string, string> labels)
        {
            if (labels == null)
                return null;
            AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
            foreach (KeyValuePair<string, string> label in labels)
            {
                map.Call<string>("put", label.Key, label.Value);
            }
            return map;
        }

        public static AndroidJavaObject Marshall(EventInfo eventInfo)
        {
            return eventInfo == null ? null : eventInfo.JavaInstance;
        }

        public static AndroidJavaObject Marshall(ClientConfiguration configuration)
        {
            return configuration == null ? null : configuration.JavaInstance;
        }

        /// <summary>
        /// Gives a handle to the array for one native call; the native side reads the array
        /// through the handle and frees it. A null array gives IntPtr.Zero.
        /// </summary>
        public static IntPtr Marshall(string[] values)
        {
            if (values == null)
                return IntPtr.Zero;
            return GCHandle.ToIntPtr(GCHandle.Alloc(values));
        }

        /// <summary>
        /// Reads a java.util.Map of strings into a new dictionary. A null map gives an empty one.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(AndroidJavaObject map)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (map == null)
                return result;
            using (AndroidJavaObject keys = map.Call<AndroidJavaObject>("keySet"))
            using (AndroidJavaObject iterator = keys.Call<AndroidJavaObject>("iterator"))
            {
                while (iterator.Call<bool>("hasNext"))
                {
                    string key = iterator.Call<string>("next");
                    result[key] = map.Call<string>("get", key);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a java.util.List of strings into a new array. A null list gives an empty array.
        /// </summary>
        public static string[] ToArray(AndroidJavaObject list)
        {
            if (list == null)
                return new string[0];
            string[] result = new string[list.Call<int>("size")];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = list.Call<string>("get", i);
            }
            return result;
        }
    }
}
