// Stand-in for Unity's Application, Debug, PlayerPrefs, Resources, TextAsset, ScriptableObject, SceneManagement and inspector attributes (plain engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed: " + message); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing here, unlike Unity, which shows the lines in the
        /// editor's scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        /// <summary>
        /// Does nothing here; Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    public static class Application
    {
        static string dataPath_;

        /// <summary>The save folder; the host (or a test) sets it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath_ == null) persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                return dataPath_;
            }
            // Unlike Unity's read-only, platform-fixed path, this one can be set. Setting it
            // creates the folder and drops the cached PlayerPrefs, so they are read again from the
            // new folder. Left unset, it defaults to a PersistentData folder under the current
            // directory.
            set { Directory.CreateDirectory(value); dataPath_ = value; PlayerPrefs.Reload(); }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>
        /// Settable here and Android by default; Unity's is read-only and reports the running
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        /// <summary>
        /// Settable here; in Unity, version, identifier, productName and companyName are read-only.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "2017.4"; } }
        public static string identifier { get; set; } = "game";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability
        {
            // Reports only the local-network value or not reachable; Unity can also report
            // reachability through a carrier network.
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>
        /// Opens nothing: the URL is only recorded in openedUrls and logged, where Unity hands it
        /// to the system.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        /// <summary>Whether the scene can load now: it is registered, and the bundle that holds it (if any) is loaded.</summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) { return SceneManagement.SceneManager.CanLoad(levelName); }
        public static void Quit() { Engine.Quit(); }
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        /// <summary>The stand-in device's advertising id (tracking enabled), answered on the frame after it is asked for.</summary>
        public static string advertisingIdentifier { get; } = "38400000-8cf0-11bd-b23e-10b96e40000d";
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            // Always answers with the same fixed id and tracking enabled, and always returns true.
            Engine.NextFrame(() => delegateMethod(advertisingIdentifier, true, ""));
            return true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload() { values = null; }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        /// <summary>
        /// Every change writes the whole JSON file at once, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key, char kind) { return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v != null ? int.Parse(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            // Only Awake is called here; Unity also calls OnEnable on a new ScriptableObject.
            var awake = type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            awake?.Invoke(so, null);
            return so;
        }
    }

    /// <summary>Resources: text assets are files under a Resources folder on disk; prefabs and other assets are
    /// registered by the host as builders; missing art loads as a blank placeholder.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();

        public static string rootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Registers the builder of a prefab at a Resources path (the scene data the stand-in does not read).</summary>
        public static void Register(string path, Func<GameObject> build) { builders[path] = () => Engine.BuildAsset(build); built.Remove(path); }
        public static void RegisterAsset(string path, Func<Object> build) { builders[path] = build; built.Remove(path); }

        static string FindFile(string path)
        {
            string dir = Path.Combine(rootPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (builders.ContainsKey(path))
            {
                if (!built.TryGetValue(path, out Object asset) || !asset) built[path] = asset = builders[path]();
                if (type.IsInstanceOfType(asset)) return asset;
                return asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            // Art (sprites, textures, sounds, materials) is not shipped: a blank placeholder stands in.
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            var list = new List<Object>();
            string prefix = path.TrimEnd('/') + "/";
            foreach (string key in builders.Keys.Where(k => k.StartsWith(prefix)).OrderBy(k => k).ToArray())
            {
                Object o = Load(key, type);
                if (o != null) list.Add(o);
            }
            string dir = Path.Combine(rootPath, path);
            if ((type == typeof(TextAsset) || type == typeof(Object)) && Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f))
                    list.Add(new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f)));
            return list.ToArray();
        }
        /// <summary>
        /// Does nothing here; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
    /// <summary>
    /// These attribute constructors discard their arguments, while Unity's keep them in public
    /// fields such as header, tooltip, min and max.
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type type, Type type2) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName ?? "DontDestroyOnLoad"; } }
        public int buildIndex { get { return SceneManager.BuildIndexOf(sceneName); } }
        public bool isLoaded { get { return sceneName != null && SceneManager.loaded.Contains(sceneName); } }
        public bool IsValid() { return sceneName != null; }
        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return Engine.SceneObjects().Where(g => g.transform.parent == null && g.sceneName == n).ToArray();
        }
    }

    /// <summary>Scenes by name: each registered builder creates that scene's objects from the game's classes.</summary>
    public static class SceneManager
    {
        static readonly List<string> buildOrder = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, string> bundleOf = new Dictionary<string, string>();
        internal static readonly List<string> loaded = new List<string>();
        internal static string activeSceneName = "";
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        public static int sceneCount { get { return loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return buildOrder.Count; } }

        /// <summary>Registers a scene (in build order) with the builder that creates its objects.</summary>
        public static void Register(string name, Action build)
        {
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
            builders[name] = build;
        }
        /// <summary>Puts the scenes in the asset bundle named <paramref name="bundleName"/>, as a bundle build does: each then
        /// loads only while a bundle of that name is loaded.</summary>
        public static void RegisterInBundle(string bundleName, IEnumerable<string> sceneNames)
        {
            foreach (string scene in sceneNames) bundleOf[scene] = bundleName;
        }
        internal static bool CanLoad(string name)
        {
            return name != null && builders.ContainsKey(name) && (!bundleOf.TryGetValue(name, out string bundle) || AssetBundle.IsLoaded(bundle));
        }
        internal static string NameAt(int buildIndex) { return buildIndex >= 0 && buildIndex < buildOrder.Count ? buildOrder[buildIndex] : null; }
        internal static int BuildIndexOf(string name) { return name == null ? -1 : buildOrder.IndexOf(name); }
        internal static void ResetState() { loaded.Clear(); pending.Clear(); activeSceneName = ""; }

        public static Scene GetActiveScene() { return new Scene(activeSceneName); }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        /// <summary>
        /// Always gives a valid scene of that name, loaded or not; Unity returns an invalid scene
        /// when no loaded scene has that name.
        /// </summary>
        public static Scene GetSceneByName(string name) { return new Scene(name); }
        public static Scene GetSceneByBuildIndex(int index) { return new Scene(buildOrder[index]); }
        /// <summary>
        /// Always returns true and switches the name even to a scene that is not loaded; Unity
        /// returns false then.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { activeSceneName = scene.name; return true; }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(buildOrder[sceneBuildIndex], mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Queue(sceneName, mode, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Progress starts at 0.9 and jumps to 1 when ProcessPendingLoad runs the queue, rather
            // than rising gradually as in Unity.
            var op = new AsyncOperation { progress = 0.9f };
            Queue(sceneName, mode, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(buildOrder[sceneBuildIndex], mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Unloads and completes before returning, where Unity's unload is asynchronous.
            Engine.UnloadScene(sceneName, false);
            loaded.Remove(sceneName);
            sceneUnloaded?.Invoke(new Scene(sceneName));
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static void Queue(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            if (!CanLoad(sceneName))
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            else pending.Add((sceneName, mode, op));
        }

        /// <summary>Loads the queued scenes (the player does this at the start of the next frame).</summary>
        internal static void ProcessPendingLoad()
        {
            while (pending.Count > 0)
            {
                var (name, mode, op) = pending[0];
                if (op != null && !op.allowSceneActivation) return;
                pending.RemoveAt(0);
                Scene old = GetActiveScene();
                if (mode == LoadSceneMode.Single)
                {
                    Engine.UnloadScene(null, true);
                    foreach (string s in loaded) sceneUnloaded?.Invoke(new Scene(s));
                    loaded.Clear();
                    activeSceneName = name;
                }
                loaded.Add(name);
                Time.LevelLoaded();
                string keep = activeSceneName;
                activeSceneName = name;
                Engine.Build(builders[name]);
                if (mode == LoadSceneMode.Additive) activeSceneName = keep;
                if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, GetActiveScene());
                op?.Complete();
                sceneLoaded?.Invoke(new Scene(name), mode);
            }
        }
    }

    /// <summary>The build list's scene paths, as the engine's editor build settings name them.</summary>
    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            string name = SceneManager.NameAt(buildIndex);
            // Builds the path from the scene name under a fixed Assets/Scenes folder; Unity
            // returns the path the scene has in the build settings.
            return name == null ? "" : "Assets/Scenes/" + name + ".unity";
        }
    }
}
