// Stand-in for Unity's AssetBundle and Caching (plain: a bundle holds its file's bytes and reads no assets; while it is loaded,
// the scenes registered in it (SceneManager.RegisterInBundle) can load; the cache is kept in files under the data folder, as
// Unity keeps it on the device's disk).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // A stand-in bundle file is text: the signature that Unity's bundle files begin with on its first line, the
        // bundle's name on the second. Data without the signature is not a bundle and does not load.
        public const string Signature = "UnityFS";

        static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        internal readonly byte[] data;

        AssetBundle(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
            lock (loaded) loaded.Add(this);
        }

        // The bundle in data, or null when data is not a bundle file.
        internal static AssetBundle Load(byte[] data)
        {
            string name = NameIn(data);
            return name == null ? null : new AssetBundle(name, data);
        }

        internal static string NameIn(byte[] data)
        {
            string[] lines = Encoding.UTF8.GetString(data ?? new byte[0]).Split('\n');
            return lines.Length > 1 && lines[0].Trim() == Signature && lines[1].Trim().Length > 0 ? lines[1].Trim() : null;
        }

        // Whether a bundle of that name is loaded (its scenes can load).
        internal static bool IsLoaded(string name)
        {
            lock (loaded) return loaded.Exists(b => b.name == name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (loaded) loaded.Remove(this);
            DestroyImmediate(this);
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            AssetBundle[] all;
            lock (loaded) all = loaded.ToArray();
            foreach (AssetBundle bundle in all) bundle.Unload(unloadAllObjects);
        }
    }

    // Entries are keyed as Unity keys them: by the file name at the end of the url, and the version; each is a file
    // UnityCache/<file name>/<version> in the data folder, so it survives a restart.
    public static class Caching
    {
        static readonly object gate = new object();

        static string Folder { get { return Path.Combine(Application.persistentDataPath, "UnityCache"); } }

        static string PathOf(string key, int version)
        {
            return Path.Combine(Folder, key, version.ToString());
        }

        public static bool IsVersionCached(string url, int version)
        {
            return Get(KeyOf(url), version) != null;
        }

        public static bool ClearCache()
        {
            lock (gate) if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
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
            string path = PathOf(key, version);
            lock (gate) return key.Length > 0 && File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        internal static void Put(string key, int version, byte[] data)
        {
            string path = PathOf(key, version);
            lock (gate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, data ?? new byte[0]);
            }
        }
    }
}
