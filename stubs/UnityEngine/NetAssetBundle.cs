// Stand-in for Unity's AssetBundle and Caching (plain: a bundle holds the downloaded bytes and reads no assets; the cache is kept in memory).
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal readonly byte[] data;

        // A stand-in bundle file is text whose first line is the bundle's name; data without one is named by its file.
        internal AssetBundle(string fileName, byte[] data)
        {
            string firstLine = Encoding.UTF8.GetString(data ?? new byte[0]).Split('\n')[0].Trim();
            this.name = firstLine.Length > 0 && !firstLine.Any(char.IsControl) ? firstLine : fileName;
            this.data = data;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            DestroyImmediate(this);
        }
    }

    // Entries are keyed as Unity keys them: by the file name at the end of the url, and the version.
    public static class Caching
    {
        static readonly Dictionary<string, Dictionary<int, byte[]>> entries = new Dictionary<string, Dictionary<int, byte[]>>();

        public static bool IsVersionCached(string url, int version)
        {
            return Get(KeyOf(url), version) != null;
        }

        public static bool ClearCache()
        {
            lock (entries) entries.Clear();
            return true;
        }

        internal static string KeyOf(string url)
        {
            if (url == null) return "";
            int query = url.IndexOf('?');
            if (query >= 0) url = url.Substring(0, query);
            return url.Substring(url.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }

        internal static byte[] Get(string key, int version)
        {
            lock (entries)
                return entries.TryGetValue(key, out var versions) && versions.TryGetValue(version, out var data) ? data : null;
        }

        internal static void Put(string key, int version, byte[] data)
        {
            lock (entries)
            {
                if (!entries.TryGetValue(key, out var versions)) entries[key] = versions = new Dictionary<int, byte[]>();
                versions[version] = data ?? new byte[0];
            }
        }
    }
}
