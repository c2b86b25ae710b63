/*
 * Tracks asset bundles from three sources: those shipped with the app, those in the device cache
 * and those the server offers. Start runs Initialize as a coroutine, which reads the manifest and
 * the local and cached version lists and then builds the scene→bundle and name→id maps. It then
 * loads each cached or local bundle into bundleLookup and finally fetches the server dataset.
 * Loads share one WWW request at a time, and each success writes the bundle's version to a
 * persisted XML list. Query methods compare these maps with the manifest's compatible versions to
 * report whether a level scene is built in, loaded, missing or outdated, and events report
 * download outcomes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Manager class to control bundle downloads and retrievals.
/// </summary>
public class GameBundleManager : Singleton<GameBundleManager>
{
    /* Constants */
    private const string LocalAssetBundleDirectory = "bundle";
    /// <summary>
    /// Stored under Application.persistentDataPath. It lists the bundle names and versions loaded
    /// so far, so LoadCachedBundles can ask the cache for that version on the next launch.
    /// </summary>
    private const string CachedBundleInfoListFile = "CachedBundleInfoList.xml";
    private const string LocalBundleInfoListInResources = "LocalBundleInfoList";
    /// <summary>
    /// The bundle names, ids, scene lists and compatible versions all come from this manifest, and
    /// every lookup below is derived from it.
    /// </summary>
    private const string CustomAssetBundleManifestInResources = "CustomAssetBundleManifest";

    /* Types */
    /* Fields */
    private static Dictionary<string, AssetBundle> bundleLookup =
        new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Filled by SetUpSceneBundleLookup. If a scene is listed under more than one bundle, the
    /// bundle listed last wins.
    /// </summary>
    private static Dictionary<string, string> sceneBundleLookup =
        new Dictionary<string, string>();  // Dictionary(SceneName > BundleName)
    /// <summary>
    /// An id turned into a string is the key passed to Caching.IsVersionCached and the url used for
    /// cached loads.
    /// </summary>
    private static Dictionary<string, int> bundleIdLookup =
        new Dictionary<string, int>();  // Dictionary(BundleName > BundleId)
    /// <summary>
    /// Entries are updated in place by AddCachedBundleInfo, so each bundle name appears at most
    /// once.
    /// </summary>
    private static List<AssetBundleVersionInfo> cachedBundleInfoList =
        new List<AssetBundleVersionInfo>();
    /// <summary>
    /// Versions of the bundles shipped under StreamingAssets. The list is empty when its Resources
    /// file is missing.
    /// </summary>
    private static List<AssetBundleVersionInfo> localBundleInfoList =
        new List<AssetBundleVersionInfo>();
    private static CustomAssetBundleManifest customAssetBundleManifest;

    /// <summary>
    /// Only one request is tracked. Starting a new load disposes the earlier request, and
    /// StopBundleDownload clears both the coroutine and the request.
    /// </summary>
    private Coroutine currentBundleDownloadCoroutine;
    private WWW currentDownloadRequest;

    /// <summary>
    /// When set, each dataset fetch and each bundle load counts as failed with probability
    /// downloadFailureRate. With 0.7, about seven in ten attempts fail even when the response was
    /// good.
    /// </summary>
    [SerializeField]
    public bool simulateDownloadFailure;
    [SerializeField]
    public float downloadFailureRate = 0.7f;

    /* Events */
    public event Action GameBundleDatasetDownloadCompletedEvent;
    public event Action GameBundleDatasetDownloadFailedEvent;
    public event Action BundleDownloadCompletedEvent;
    public event Action BundleDownloadFailedEvent;

    /* Properties */
    private static string CachedBundleInfoListFilePath => Application.persistentDataPath +
        "/" + CachedBundleInfoListFile;

    /// <summary>
    /// Stays null until a fetch parses successfully. A later failed fetch does not clear it.
    /// </summary>
    public static GameBundleDataset downloadedGameBundleDataset
    {
        get;
        private set;
    }

    // Current bundle download process.
    // Between 0.0 and 1.0 when downloading, 1.0 when done, 0.0 if there's not download.
    public float currentDownloadProgress
    {
        get
        {
            // With no request in flight the value is 0. Because a finished request is disposed and
            // cleared, the value drops from 1 back to 0 after each load.
            if (currentDownloadRequest != null)
            {
                if (currentDownloadRequest.isDone)
                {
                    return 1.0f;
                }
                else
                {
                    return currentDownloadRequest.progress;
                }
            }
            else
            {
                return 0.0f;
            }
        }
    }

    /// <summary>
    /// True from the start of Initialize until the dataset fetch ends, whatever the fetch's result.
    /// </summary>
    public bool isInitializing
    {
        get;
        private set;
    }

    /* Methods */
    private void Awake()
    {
        // A second instance destroys its own GameObject and returns before DontDestroyOnLoad, so
        // only the first instance survives scene loads.
        if (Singleton<GameBundleManager>.instance != null &&
            Singleton<GameBundleManager>.instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        StartCoroutine(Initialize());
    }

    private IEnumerator Initialize()
    {
        isInitializing = true;

        // Load assset bundle lists from local file
        LoadCustomAssetBundleManifest();
        LoadCachedBundleInfoList();
        LoadLocalBundleInfoList();

        // Set up bundle name-id lookup, to get asset bundle ID to construct its cache key.
        SetUpSceneBundleLookup();
        // Both lookups read customAssetBundleManifest, so they must run after it is loaded.
        // LoadCachedBundles then indexes bundleIdLookup by each manifest bundle name.
        SetUpBundleIdLookup();

        // Try to load cached asset bundles
        yield return StartCoroutine(LoadCachedBundles());

        // Try to get the latest asset bundle info from the server
        yield return StartCoroutine(DownloadGameBundleDataset());

        isInitializing = false;
    }

    public IEnumerator DownloadGameBundleDataset()
    {
        using (WWW www = new WWW(GameServerAPI.GameBundleDatasetUrl))
        {
            yield return www;

            bool shouldDownloadFailed = false;
            if (simulateDownloadFailure)
            {
                shouldDownloadFailed = UnityEngine.Random.value < downloadFailureRate;
            }

            bool isDownloadSucceeded = false;
            if (!string.IsNullOrEmpty(www.error) || shouldDownloadFailed)
            {
                isDownloadSucceeded = false;
                Debug.LogWarning("Failed to download GameBundleDataset: " + www.error);
            }
            else
            {
                string jsonString = www.text;
                // A parse exception is logged rather than rethrown, so the coroutine still reaches
                // the event dispatch below.
                try
                {
                    downloadedGameBundleDataset =
                        JsonUtility.FromJson<GameBundleDataset>(jsonString);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }

                if (downloadedGameBundleDataset != null)
                {
                    isDownloadSucceeded = true;
                }
            }

            if (isDownloadSucceeded)
            {
                Debug.Log("Downloaded GameBundleDataset.");
                OnGameBundleDatasetDownloadCompleted();
            }
            else
            {
                OnGameBundleDatasetDownloadFailed();
            }
        }
    }

    private void OnGameBundleDatasetDownloadCompleted()
    {
        // Invoke event callbacks
        if (GameBundleDatasetDownloadCompletedEvent != null)
        {
            GameBundleDatasetDownloadCompletedEvent();
        }
    }

    private void OnGameBundleDatasetDownloadFailed()
    {
        // Invoke event callbacks
        if (GameBundleDatasetDownloadFailedEvent != null)
        {
            GameBundleDatasetDownloadFailedEvent();
        }
    }

    /// <summary>
    /// True only when a dataset has been fetched and at least one of its bundles is marked both
    /// shouldDownload and hasCompatibleDownload.
    /// </summary>
    public static bool HasDownloadableBundleInfo()
    {
        // Check if there are downloadable assets
        var downloadableBundleInfo = GetDownloadableBundleInfo();
        if (downloadableBundleInfo != null && downloadableBundleInfo.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns null rather than an empty list when no dataset has been fetched or the dataset has
    /// no bundle list.
    /// </summary>
    public static List<GameBundleInfo> GetDownloadableBundleInfo()
    {
        // Check if already checked downloadable assets
        if (downloadedGameBundleDataset == null)
        {
            return null;
        }

        GameBundleInfo[] bundleInfoList = downloadedGameBundleDataset.bundleInfoList;
        if (bundleInfoList == null)
        {
            return null;
        }

        List<GameBundleInfo> downloadableBundleInfo = new List<GameBundleInfo>();
        for (int i = 0; i < bundleInfoList.Length; i++)
        {
            var bundleInfo = bundleInfoList[i];
            // Filters downloadable items
            if (bundleInfo.shouldDownload && bundleInfo.hasCompatibleDownload)
            {
                downloadableBundleInfo.Add(bundleInfo);
            }
        }
        return downloadableBundleInfo;
    }

    /* Loading asset bundle info list */
    public static CustomAssetBundleManifest LoadCustomAssetBundleManifest()
    {
        customAssetBundleManifest =
            DataSerializer.DeserializeXmlInResources<CustomAssetBundleManifest>(
            CustomAssetBundleManifestInResources);

        // Falls back to a new empty manifest, so customAssetBundleManifest is not null after this
        // call.
        if (customAssetBundleManifest == null)
        {
            Debug.Log("CustomAssetBundleManifest not existed at: Resources/" +
                CustomAssetBundleManifestInResources);
            customAssetBundleManifest = new CustomAssetBundleManifest();
        }

        Debug.Log("Loaded CustomAssetBundleManifest.");
        return customAssetBundleManifest;
    }

    public static List<AssetBundleVersionInfo> LoadLocalBundleInfoList()
    {
        localBundleInfoList =
            DataSerializer.DeserializeXmlInResources<List<AssetBundleVersionInfo>>(
            LocalBundleInfoListInResources);

        // Deserialization will return null if the file doesn't exist or failed
        if (localBundleInfoList == null)
        {
            Debug.Log("LocalBundleInfoList not existed at: Resources/" +
                LocalBundleInfoListInResources);
            localBundleInfoList = new List<AssetBundleVersionInfo>();
        }

        Debug.Log("Loaded LocalBundleInfoList.");
        return localBundleInfoList;
    }

    /// <summary>
    /// A missing file returns null and leaves the field unchanged, which on first launch is the
    /// empty list from its initializer. A file that fails to parse is replaced by an empty list.
    /// </summary>
    private static List<AssetBundleVersionInfo> LoadCachedBundleInfoList()
    {
        // CachedBundleInfoList just doesn't exist for the first launch, it's the expected behaviour
        if (!File.Exists(CachedBundleInfoListFilePath))
        {
            Debug.Log("Not loaded CachedBundleInfoList, file not existed at " +
                CachedBundleInfoListFilePath);
            return null;
        }

        cachedBundleInfoList = DataSerializer.DeserializeXmlFromFile
            <List<AssetBundleVersionInfo>>(CachedBundleInfoListFilePath);

        // Deserialization will return null if the file doesn't exist or failed
        if (cachedBundleInfoList == null)
        {
            cachedBundleInfoList = new List<AssetBundleVersionInfo>();
        }

        Debug.Log("Loaded CachedBundleInfoList.");
        return cachedBundleInfoList;
    }

    /* Accessing local storage for cached asset bundle data */
    private static void SaveCachedBundleInfoList()
    {
        if (cachedBundleInfoList == null)
        {
            return;
        }

        // Rewrites the whole list after each successful load, so the file matches the list in
        // memory.
        DataSerializer.SerializeXmlToFile<List<AssetBundleVersionInfo>>(
            cachedBundleInfoList, CachedBundleInfoListFilePath);

        Debug.Log("Saved CachedBundleInfoList.");
    }

    /// <summary>
    /// Updates an existing entry instead of adding a second one. Caching bundle x at version 3 and
    /// then at version 5 leaves one entry with version 5. The caller must save the list afterwards.
    /// </summary>
    private static void AddCachedBundleInfo(string bundleName, int version)
    {
        if (cachedBundleInfoList == null)
        {
            return;
        }

        var bundleInfo = GetCachedBundleInfo(bundleName);
        if (bundleInfo != null)
        {
            bundleInfo.version = version;
        }
        else
        {
            cachedBundleInfoList.Add(new AssetBundleVersionInfo(bundleName, version));
        }

        Debug.Log("Cached bundle info: " + bundleName + ", " + version);
    }

    /// <summary>
    /// Linear search by name that returns the first match, or null when the name is absent.
    /// </summary>
    public static AssetBundleVersionInfo GetCachedBundleInfo(string bundleName)
    {
        if (cachedBundleInfoList == null)
        {
            return null;
        }

        for (int i = 0; i < cachedBundleInfoList.Count; i++)
        {
            if (cachedBundleInfoList[i].bundleName == bundleName)
            {
                return cachedBundleInfoList[i];
            }
        }
        return null;
    }

    private AssetBundleVersionInfo GetLocalBundleVersionInfo(string bundleName)
    {
        if ((localBundleInfoList == null) || (localBundleInfoList.Count <= 0))
        {
            return null;
        }

        for (int i = 0; i < localBundleInfoList.Count; i++)
        {
            if (localBundleInfoList[i].bundleName == bundleName)
            {
                return localBundleInfoList[i];
            }
        }
        return null;
    }

    /* Load cached asset bundles */
    private IEnumerator LoadCachedBundles()
    {
        // Load cached asset bundle as AssetBundle object
        List<AssetBundleId> allAssetBundles = customAssetBundleManifest.assetBundles;
        // Walks every bundle in the manifest, one at a time. Each load is awaited before the next
        // begins.
        for (int i = 0; i < allAssetBundles.Count; i++)
        {
            string bundleName = allAssetBundles[i].name;

            // Retrieve local bundle info
            AssetBundleVersionInfo localBundleInfo = GetLocalBundleVersionInfo(bundleName);

            // Retrieve cached bundle info
            AssetBundleVersionInfo cachedBundelInfo = GetCachedBundleInfo(bundleName);

            // Chooses the version: start at 0, take the local version if there is one, and switch
            // to the cached version when there is no local entry or the cached one is newer. Local
            // 2 and cached 3 gives 3, local 4 and cached 3 gives 4, and neither gives 0.
            int bundleVersion = 0;
            if (localBundleInfo != null)
            {
                // Use local bundle version number first
                bundleVersion = localBundleInfo.version;
            }

            if (cachedBundelInfo != null)
            {
                if (localBundleInfo == null || cachedBundelInfo.version > localBundleInfo.version)
                {
                    // if the version number exists in the cached bundle list file, and:
                    // 1. The local bundle doesn't exist (the player doesn't have the game installed)
                    // or
                    // 2. The cached bundle list file have newer item (already cached a later version)
                    // Use the cached version number instead

                    // Note: because APK streaming assets are locked during the app execution,
                    //       the app will always load the local bundle info instead of the cached bundle
                    //       when the cached one has lower version number
                    bundleVersion = cachedBundelInfo.version;
                }
            }

            // This loop and bundleIdLookup are built from the same manifest list, so each name
            // here has an id.
            int bundleId = bundleIdLookup[bundleName];

            bool isVersionCached = false;
            // A hit means only that this id and version is stored in Unity's cache, not that the
            // bundle is loaded.
            isVersionCached = Caching.IsVersionCached(bundleId.ToString(), bundleVersion);
            if (isVersionCached)
            {
                // An outdated cached bundle is not loaded, so its scenes stay unavailable and
                // GetLevelSceneLoadState reports BundleOutdated for them.
                if (IsCachedVersionOutdated(bundleName))
                {
                    // Simply leave the outdated cached bundle for now, the downloader UI popup will be triggered by the outdated bundle.
                    // After that the downloader UI will automatically override and the bundle with the latest downloaded version.
                    Debug.LogWarning("Cached bundle outdated: " + bundleName + ", " + bundleVersion);
                }
                else
                {
                    string url = bundleId.ToString(); // url is not used to construct cache path, bundle id and version is
                    Debug.Log("Version cached. Load cached bundle: " + url);

                    // Bundle cached
                    yield return StartCoroutine(LoadFromCacheOrDownloadSceneBundle(url, bundleVersion));
                }
            }
            else if (localBundleInfo != null)
            {
                // Load local bundle just as a fallback since it wasn't cached
                string url = GetLocalAssetBundleUrl(bundleId.ToString());
                // Reached when the chosen version is not cached but a copy ships with the app.
                // That copy is read from StreamingAssets at the local version. When there is
                // neither, the bundle stays unloaded.
                Debug.Log("Load local bundle: " + url);
                yield return StartCoroutine(LoadFromCacheOrDownloadSceneBundle(url,
                    localBundleInfo.version));
            }
        }
    }

    /// <summary>
    /// Unload(true) also destroys objects already loaded from the bundle. Names that are not loaded
    /// are ignored.
    /// </summary>
    private static void UnloadBundle(string bundleName)
    {
        AssetBundle assetBundle = null;
        if (bundleLookup.TryGetValue(bundleName, out assetBundle))
        {
            assetBundle.Unload(true);
            bundleLookup.Remove(bundleName);
            Debug.Log("Unload bundle: " + bundleName);
        }
    }

    /// <summary>
    /// Used by both startup loading and user downloads. On success it stores the bundle under its
    /// internal name, records the version and saves the list. A request that succeeds without an
    /// AssetBundle still counts as completed but records nothing.
    /// </summary>
    private IEnumerator LoadFromCacheOrDownloadSceneBundle(string url, int version)
    {
        bool isDownloadCompleted = false;
        if (currentDownloadRequest != null)
        {
            currentDownloadRequest.Dispose();
        }
        currentDownloadRequest = WWW.LoadFromCacheOrDownload(url, version);

        yield return currentDownloadRequest;

        bool shouldDownloadFailed = false;
        if (simulateDownloadFailure)
        {
            shouldDownloadFailed = UnityEngine.Random.value < downloadFailureRate;
        }

        if (!string.IsNullOrEmpty(currentDownloadRequest.error) || shouldDownloadFailed)
        {
            Debug.LogWarning("Failed to load bundle: " + currentDownloadRequest.error);
            isDownloadCompleted = false;
        }
        else
        {
            AssetBundle sceneBundle = currentDownloadRequest.assetBundle;
            if (sceneBundle != null)
            {
                Debug.Log("Loaded bundle: " + sceneBundle.name + ", " + version);
                // Keyed by the name inside the bundle, not by the url, so GetSceneBundle can find
                // it through the bundle names in sceneBundleLookup.
                bundleLookup[sceneBundle.name] = sceneBundle;

                AddCachedBundleInfo(sceneBundle.name, version);
                SaveCachedBundleInfoList();
            }

            isDownloadCompleted = true;
        }

        // The request is cleared before the events fire, so listeners that read
        // currentDownloadProgress see 0.
        currentDownloadRequest.Dispose();
        currentDownloadRequest = null;

        if (isDownloadCompleted)
        {
            OnBundleDownloadCompleted();
        }
        else
        {
            OnBundleDownloadFailed();
        }
    }

    public void StartDownloadBundle(GameBundleInfo bundleInfo)
    {
        // When the bundle is still in use (already loaded to memory),
        // download is paused because the bundle will be overwritten after downloaded completed.
        // To avoid the conflict issue, unload the bundle if it's loaded to memory already
        UnloadBundle(bundleInfo.name);

        // Downloads from the server URL built from the bundle id, at the version given in the
        // dataset entry.
        StartDownloadBundle(GameServerAPI.GetAssetBunldeDownloadUrl(bundleInfo.id),
            bundleInfo.version);
    }

    public void StartDownloadBundle(string url, int version)
    {
        // Any running load is stopped first, so its completion or failure event never fires.
        StopBundleDownload();
        currentBundleDownloadCoroutine =
            StartCoroutine(LoadFromCacheOrDownloadSceneBundle(url, version));
    }

    public void StopBundleDownload()
    {
        if (currentBundleDownloadCoroutine != null)
        {
            StopCoroutine(currentBundleDownloadCoroutine);
            currentBundleDownloadCoroutine = null;
        }

        if (currentDownloadRequest != null)
        {
            currentDownloadRequest.Dispose();
            currentDownloadRequest = null;
        }
    }

    private void OnBundleDownloadCompleted()
    {
        // Invoke event callbacks
        if (BundleDownloadCompletedEvent != null)
        {
            BundleDownloadCompletedEvent();
        }
    }

    private void OnBundleDownloadFailed()
    {
        // Invoke event callbacks
        if (BundleDownloadFailedEvent != null)
        {
            BundleDownloadFailedEvent();
        }
    }

    private static void SetUpSceneBundleLookup()
    {
        // Keeps the current lookup, empty at start, when the manifest has no scene list. Entries
        // with no scenes are skipped.
        if (customAssetBundleManifest == null ||
            customAssetBundleManifest.assetBundleScenesInfoList == null)
        {
            return;
        }

        sceneBundleLookup = new Dictionary<string, string>();
        foreach (var sceneInfo in customAssetBundleManifest.assetBundleScenesInfoList)
        {
            if (sceneInfo.scenes == null || sceneInfo.scenes.Count <= 0)
            {
                continue;
            }

            foreach (string scene in sceneInfo.scenes)
            {
                sceneBundleLookup[scene] = sceneInfo.bundleName;
            }
        }
    }

    public static void SetUpBundleIdLookup()
    {
        if (customAssetBundleManifest == null || customAssetBundleManifest.assetBundles == null)
        {
            return;
        }

        bundleIdLookup = new Dictionary<string, int>();
        foreach (var assetBundleId in customAssetBundleManifest.assetBundles)
        {
            bundleIdLookup[assetBundleId.name] = assetBundleId.id;
        }
    }

    public static int GetBundleId(string bundleName)
    {
        // Returns -1 when the name is unknown or the lookup is missing; TryGetValue resets id to 0
        // on a miss, so it is set back to -1.
        int id = -1;
        if (bundleIdLookup != null)
        {
            if (!bundleIdLookup.TryGetValue(bundleName, out id))
            {
                id = -1;
            }
        }
        return id;
    }

    /// <summary>
    /// Two-step lookup: scene name to bundle name, then bundle name to loaded bundle. Returns null
    /// when the scene is unknown or its bundle is not loaded.
    /// </summary>
    public static AssetBundle GetSceneBundle(string sceneName)
    {
        AssetBundle bundle = null;
        string bundleName = null;
        if (sceneBundleLookup.TryGetValue(sceneName, out bundleName))
        {
            bundleLookup.TryGetValue(bundleName, out bundle);
        }
        return bundle;
    }

    public static bool IsSceneBundleLoaded(string sceneName)
    {
        AssetBundle bundle = GetSceneBundle(sceneName);
        return bundle != null;
    }

    /// <summary>
    /// Compatible when the app version is equal to or above the bundle's minimum. App 1.2.0 against
    /// minimum 1.10 compares 2 with 10 and fails.
    /// </summary>
    public static bool IsBundleCompatibleWithCurrentApp(GameBundleInfo bundleInfo)
    {
        string appVersion = ApplicationInfo.version;
        return GameBundleUtility.CompareVersion(appVersion, bundleInfo.min_app_version) >= 0;
    }

    /// <summary>
    /// Requires both a recorded entry and a Unity cache hit for that id at the recorded version.
    /// Indexing bundleIdLookup throws for names not in the manifest.
    /// </summary>
    public static bool IsCached(string bundleName)
    {
        AssetBundleVersionInfo cachedBundleInfo = GetCachedBundleInfo(bundleName);

        if (cachedBundleInfo == null)
        {
            return false;
        }

        int bundleId = bundleIdLookup[bundleName];
        bool isVersionCached = false;
        isVersionCached = Caching.IsVersionCached(bundleId.ToString(), cachedBundleInfo.version);

        return isVersionCached;
    }

    /// <summary>
    /// Outdated means the bundle is cached and its cached version is below the manifest's
    /// compatible version. Cached 3 against compatible 4 is outdated, and 4 against 4 is not. Names
    /// with no compatibility entry are never outdated.
    /// </summary>
    public static bool IsCachedVersionOutdated(string bundleName)
    {
        if (!IsCached(bundleName))
        {
            return false;
        }

        AssetBundleVersionInfo cachedBundleInfo = GetCachedBundleInfo(bundleName);
        AssetBundleVersionInfo compatibleBundleInfo =
            customAssetBundleManifest.GetAssetBundleCompatibilityInfo(bundleName);
        if (compatibleBundleInfo == null)
        {
            return false;
        }
        return cachedBundleInfo.version < compatibleBundleInfo.version;
    }

    /// <summary>
    /// True when the server offers the bundle at or above the manifest's compatible version. Server
    /// 5 against compatible 4 qualifies, and server 3 does not.
    /// </summary>
    public static bool HasCompatibleDownload(string bundleName)
    {
        // Check if already checked downloadable assets
        if (downloadedGameBundleDataset == null)
        {
            return false;
        }

        // GetBundleInfo may return null for a bundle the server dataset omits, which counts as no
        // compatible download.
        GameBundleInfo bundleInfo = downloadedGameBundleDataset.GetBundleInfo(bundleName);
        AssetBundleVersionInfo compatibleBundleInfo =
            customAssetBundleManifest.GetAssetBundleCompatibilityInfo(bundleName);
        if (bundleInfo == null || compatibleBundleInfo == null)
        {
            return false;
        }
        return bundleInfo.version >= compatibleBundleInfo.version;
    }

    /// <summary>
    /// Checks run in order and the first match wins: built into the app, cached but outdated,
    /// loaded, and otherwise not loaded.
    /// </summary>
    public static LevelSceneLoadState GetLevelSceneLoadState(int level,
        LevelSceneType levelSceneType)
    {
        // Level is always available when the story mode scene was included in the main game build.
        if (levelSceneType == LevelSceneType.StoryMission &&
            LevelInfoManager.IsLevelEnabledInBuild(level))
        {
            return LevelSceneLoadState.EnabledInBuild;
        }
        if (levelSceneType == LevelSceneType.RankMission &&
            RankedMissionInfoManager.IsLevelEnabledInBuild(level))
        {
            return LevelSceneLoadState.EnabledInBuild;
        }

        string sceneName = GetCurrentSceneName(levelSceneType, level);

        string bundleName = null;
        sceneBundleLookup.TryGetValue(sceneName, out bundleName);
        if (bundleName != null && IsCachedVersionOutdated(bundleName))
        {
            return LevelSceneLoadState.BundleOutdated;
        }

        AssetBundle sceneBundle = GetSceneBundle(sceneName);
        if (sceneBundle != null)
        {
            return LevelSceneLoadState.BundleLoaded;
        }
        else
        {
            return LevelSceneLoadState.BundleNotLoaded;
        }
    }

    /// <summary>
    /// The state is always set. downloadedBundleInfo stays null unless a dataset has been fetched
    /// and the scene maps to a bundle.
    /// </summary>
    public static LevelSceneLoadInfo GetLevelSceneLoadInfo(int level,
        LevelSceneType levelSceneType)
    {
        LevelSceneLoadInfo info = new LevelSceneLoadInfo();
        info.state = GetLevelSceneLoadState(level, levelSceneType);
        if (downloadedGameBundleDataset != null)
        {
            string sceneName = GetCurrentSceneName(levelSceneType, level);

            string bundleName = null;
            sceneBundleLookup.TryGetValue(sceneName, out bundleName);
            if (bundleName != null)
            {
                info.downloadedBundleInfo =
                    downloadedGameBundleDataset.GetBundleInfo(bundleName);
            }
        }

        return info;
    }

    private static string GetCurrentSceneName(LevelSceneType sceneType, int level)
    {
        string storySceneName = String.Empty;
        if (sceneType.Equals(LevelSceneType.StoryMission))
        {
            storySceneName = LevelInfoManager.GetLevelSceneName(level);
        }
        else if (sceneType.Equals(LevelSceneType.RankMission))
        {
            storySceneName = RankedMissionInfoManager.GetLevelSceneName(level);
        }

        return storySceneName;
    }

    /* Utility Functions */
    private static string GetStreamingAssetsUrl()
    {
        string url = Application.streamingAssetsPath;
        if (Application.platform != RuntimePlatform.Android)
        {
            url = "file://" + url;
        }
        return url;
    }

    /// <summary>
    /// Builds the streaming assets path plus /bundle/ plus the given name. The caller passes the
    /// bundle id string, not the bundle's name.
    /// </summary>
    private static string GetLocalAssetBundleUrl(string assetBundleName)
    {
        string url = string.Format("{0}/{1}/{2}", GetStreamingAssetsUrl(),
            LocalAssetBundleDirectory, assetBundleName);
        return url;
    }
}
