// Stand-in for the java.util collections (HashMap, its key set and iterator, ArrayList) that the ComScore wrapper passes to and reads from the native SDK.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ComScore.Native
{
    public sealed class JavaHashMap
    {
        readonly Dictionary<object, object> entries = new Dictionary<object, object>();

        public object put(object key, object value)
        {
            object old;
            entries.TryGetValue(key, out old);
            entries[key] = value;
            return old;
        }

        public object get(object key)
        {
            object value;
            return entries.TryGetValue(key, out value) ? value : null;
        }

        public int size() { return entries.Count; }

        public JavaCollection keySet() { return new JavaCollection(new List<object>(entries.Keys)); }

        internal static JavaHashMap From(Dictionary<string, string> labels)
        {
            var map = new JavaHashMap();
            foreach (var pair in labels) map.put(pair.Key, pair.Value);
            return map;
        }

        // A null map reads as no labels.
        internal static Dictionary<string, string> ToLabels(JavaHashMap map)
        {
            var labels = new Dictionary<string, string>();
            if (map != null)
                foreach (var pair in map.entries) labels[pair.Key.ToString()] = pair.Value as string;
            return labels;
        }
    }

    // java.util.List / Set: read by index or through an iterator.
    public sealed class JavaCollection
    {
        readonly List<object> items;

        internal JavaCollection(List<object> items) { this.items = items; }

        public int size() { return items.Count; }
        public object get(int index) { return items[index]; }
        public JavaIterator iterator() { return new JavaIterator(items); }

        internal static JavaCollection From(IEnumerable<string> values) { return new JavaCollection(new List<object>(values)); }
    }

    public sealed class JavaIterator
    {
        readonly List<object> items;
        int position;

        internal JavaIterator(List<object> items) { this.items = items; }

        public bool hasNext() { return position < items.Count; }
        public object next() { return items[position++]; }
    }

    // The Activity that com.unity3d.player.UnityPlayer.currentActivity names.
    public sealed class JavaActivity
    {
    }

    public sealed class JavaUnityPlayer
    {
        public JavaActivity currentActivity = new JavaActivity();
    }

    internal static class JavaArrays
    {
        // Reads the string[] behind a handle made by ComScore.Util.Marshall(string[]) and frees the handle.
        internal static List<string> Take(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return new List<string>();
            GCHandle h = GCHandle.FromIntPtr(handle);
            var values = new List<string>((string[])h.Target);
            h.Free();
            return values;
        }
    }
}
