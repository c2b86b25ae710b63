/*
 * Loads the achievement definitions from an XML asset in Resources, creates one tracker prefab per
 * definition, and answers progress, completion and reveal queries through two lookups keyed by id.
 * Start runs Initialize, which has to load the data list before it creates the trackers, because
 * CreateAchievementObjects walks that list and each tracker's Initialize reads the data lookup. On
 * every scene load, and once more from Start for the first scene, each tracker gets OnSceneLoaded
 * so it can subscribe to the messages it counts. A tracker reports completion through
 * OnAchievementCompleted, which raises a static event and passes the achievement's facebookId to
 * FacebookGameServicesManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AchievementManager : Singleton<AchievementManager>
{
    private const string AchievementDataListInResources = "Achievement/Data/AchievementDataList";
    private const string AchievementObjectPrefabsDirectoryInResources = "Achievement/AchievementObjects";
    private const string AchievementIconsDirectoryInResources = "Achievement/Icons";
    private const string PrefixAchievementObject = "Achievement_";
    private const string PrefixAchievementIcon = "Achievement_";

    /// <summary>
    /// Absolute path to the same XML asset that AchievementDataListInResources names, with the
    /// Resources folder prefixed and .xml appended, so the two must change together. It is used
    /// only for writing the list back.
    /// </summary>
    private static string AchievementDataListFilePath
    {
        get
        {
            return Application.dataPath + "/Core/Resources/" + AchievementDataListInResources + ".xml";
        }
    }

    /// <summary>
    /// Raised from OnAchievementCompleted with the id of the completed achievement.
    /// </summary>
    public static event System.Action<AchievementId> AchievementCompletedEvent;

    /// <summary>
    /// These lists are static and stay null until Initialize runs. achievementObjects also stays
    /// null when the XML fails to deserialize.
    /// </summary>
    public static List<AchievementData> achievementDataList { get; private set; }
    public static List<AchievementObject> achievementObjects { get; private set; }

    /// <summary>
    /// The data lookup is rebuilt on each load. The object lookup is filled only by
    /// CreateAchievementObject.
    /// </summary>
    private static Dictionary<AchievementId, AchievementData> achievementDataLookup;
    private static Dictionary<AchievementId, AchievementObject> achievementObjectsLookup;

    /// <summary>
    /// Parent for the spawned trackers. It is read from the singleton instance, so it must be
    /// assigned before Start creates them.
    /// </summary>
    public Transform achivementObjectContainer;

    void Awake()
    {
        // A manager that finds another instance already in place destroys itself and returns
        // before subscribing, so sceneLoaded is hooked only once.
        if (Singleton<AchievementManager>.instance != null && Singleton<AchievementManager>.instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // The object persists across scenes, which keeps the sceneLoaded subscription alive along
        // with the static state.
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start()
    {
        Initialize();
        // If sceneLoaded fires before Start has created the trackers, the null check in
        // InvokeAchievementObjectOnSceneLoaded skips it, and this call makes up for the first
        // scene.
        InvokeAchievementObjectOnSceneLoaded();
    }

    void OnDestroy()
    {
        // Only the surviving instance unsubscribes, because destroyed duplicates never subscribed.
        if (this == Singleton<AchievementManager>.instance)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        InvokeAchievementObjectOnSceneLoaded();
    }

    void InvokeAchievementObjectOnSceneLoaded()
    {
        if (achievementObjects != null)
        {
            foreach (var achievementObject in achievementObjects)
            {
                achievementObject.OnSceneLoaded();
            }
        }
    }

    /// <summary>
    /// Order matters: the trackers are built from achievementDataList and query the data lookup
    /// while they initialize.
    /// </summary>
    private static void Initialize()
    {
        LoadAchievementDataList();
        CreateAchievementObjects();
    }

    public static void LoadAchievementDataList()
    {
        // Each call replaces the list. Trackers created earlier keep the AchievementData instances
        // they fetched in their own Initialize.
        achievementDataList = DataSerializer.DeserializeXmlInResources<List<AchievementData>>(AchievementDataListInResources);

        // When deserialization yields null, the list becomes null but the previous lookup is left
        // as it was.
        if (achievementDataList != null)
        {
            achievementDataLookup = new Dictionary<AchievementId, AchievementData>();

            foreach (var achievementData in achievementDataList)
            {
                // The indexer assignment means a repeated id overwrites the earlier entry instead
                // of throwing.
                achievementDataLookup[achievementData.id] = achievementData;
            }
        }
    }

    /// <summary>
    /// Writes the whole list back to AchievementDataListFilePath. It does nothing when no list is
    /// loaded.
    /// </summary>
    public static void SaveAchievementDataList()
    {
        if (achievementDataList == null)
        {
            return;
        }

        DataSerializer.SerializeXmlToFile(achievementDataList, AchievementDataListFilePath);
    }

    /// <summary>
    /// Returns null for an id that has no definition. The lookup must already exist, which means
    /// LoadAchievementDataList has produced a list.
    /// </summary>
    public static AchievementData GetAchievementData(AchievementId id)
    {
        AchievementData achievementData = null;
        achievementDataLookup.TryGetValue(id, out achievementData);
        return achievementData;
    }

    /// <summary>
    /// Returns null when the id got no tracker, for example because its prefab or its
    /// AchievementObject component was missing.
    /// </summary>
    public static AchievementObject GetAchievementObject(AchievementId id)
    {
        AchievementObject achievementObject = null;
        achievementObjectsLookup.TryGetValue(id, out achievementObject);
        return achievementObject;
    }

    /// <summary>
    /// An achievement without a tracker reports 0 progress.
    /// </summary>
    public static float GetAchievementProgressPercent(AchievementId id)
    {
        AchievementObject achievementObject = GetAchievementObject(id);
        if (achievementObject == null)
        {
            return 0f;
        }

        return achievementObject.GetCurrentProgressPercent();
    }

    public static bool IsAchievementCompleted(AchievementId id)
    {
        AchievementObject achievementObject = GetAchievementObject(id);
        if (achievementObject == null)
        {
            return false;
        }

        // For example, progress 50 against a target of 50 gives a percent of 1, which counts as
        // complete; 49 gives 0.98, which does not.
        return achievementObject.GetCurrentProgressPercent() >= 1f;
    }

    /// <summary>
    /// An achievement that is not hidden is always revealed. A hidden one depends on its tracker's
    /// IsRevealed and stays unrevealed when it has no tracker.
    /// </summary>
    public static bool IsAchievementRevealed(AchievementId id)
    {
        AchievementData achievementData = GetAchievementData(id);
        if (!achievementData.hidden)
        {
            return true;
        }

        AchievementObject achievementObject = GetAchievementObject(id);
        if (achievementObject != null)
        {
            return achievementObject.IsRevealed();
        }

        return false;
    }

    private static void CreateAchievementObjects()
    {
        // Without a loaded list, nothing is created and achievementObjects stays null.
        if (achievementDataList == null)
        {
            return;
        }

        achievementObjectsLookup = new Dictionary<AchievementId, AchievementObject>();
        achievementObjects = new List<AchievementObject>();

        foreach (var achievementData in achievementDataList)
        {
            CreateAchievementObject(achievementData.id);
        }
    }

    private static AchievementObject CreateAchievementObject(AchievementId id)
    {
        AchievementObject achievementObject = null;

        // For an id named X, this loads "Achievement/AchievementObjects/Achievement_X".
        string path = string.Format("{0}/{1}", AchievementObjectPrefabsDirectoryInResources, PrefixAchievementObject + id.ToString());
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab != null)
        {
            achievementObject = Instantiate(prefab).GetComponent<AchievementObject>();
            if (achievementObject != null)
            {
                achievementObjects.Add(achievementObject);
                // The tracker is registered before its Initialize runs, because Initialize calls
                // IsAchievementCompleted, which looks this tracker up. Dictionary.Add throws if
                // the data list repeats an id.
                achievementObjectsLookup.Add(id, achievementObject);

                // Passing false keeps the prefab's local position, rotation and scale under the
                // container.
                achievementObject.transform.SetParent(Singleton<AchievementManager>.instance.achivementObjectContainer, false);
                achievementObject.Initialize(id);
            }
        }

        return achievementObject;
    }

    public static Sprite LoadAchievementIcon(AchievementId id)
    {
        // Uses the same naming scheme as the prefabs under the icons folder. Resources.Load
        // returns null when no sprite exists at that path.
        string path = string.Format("{0}/{1}", AchievementIconsDirectoryInResources, PrefixAchievementIcon + id.ToString());
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// Trackers call this once, on their first transition to complete.
    /// </summary>
    public static void OnAchievementCompleted(AchievementId id)
    {
        Debug.Log("Achievement completed: " + id.ToString());

        if (AchievementCompletedEvent != null)
        {
            AchievementCompletedEvent(id);
        }

        AchievementData achievementData = GetAchievementData(id);
        // Assumes a definition exists for this id.
        FacebookGameServicesManager.PostUserAchievement(achievementData.facebookId);
    }
}
