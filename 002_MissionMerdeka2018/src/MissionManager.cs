using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A singleton manager that manages missions, mission increments, mission
/// completion, rewarding and mission scene objects.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
    public Transform missionObjectContainer;
    public bool shouldNotifyNewMission = false;

    /// <summary>
    /// Upper bound on MissionRecords; FillMissions and NotifyNewMission stop adding once the count
    /// reaches it.
    /// </summary>
    public const int MaxMissionCount = 3;
    const string MissionInfoDirectoryInResources = "Mission/Data";
    const string MissionObjectPrefabDirectoryInResources = "Mission/MissionObjects";
    const string MissionIconDirectoryInResources = "Mission/Icons";

    /// <summary>
    /// Static so the list outlives the manager's scene object; the other caches are filled by
    /// Initialize and stay null until Start runs.
    /// </summary>
    static List<MissionObject> _missionObjects = new List<MissionObject>();
    static List<MissionInfo> missionInfoList;
    static Dictionary<string, MissionInfo> missionInfoLookup;
    static List<MissionObject> missionObjectPrefabs;
    static Dictionary<string, MissionObject> missionObjectPrefabsLookup;
    /// <summary>
    /// Held only in memory, so after a restart the previously claimed mission can be selected
    /// again.
    /// </summary>
    static MissionInfo lastClaimedMissionInfo;
    
    public static event Action<string> MissionCompletedEvent;

    public static List<MissionObject> missionObjects
    {
        get
        {
            return _missionObjects;
        }
        private set
        {
            _missionObjects = value;
        }
    }

    void Awake()
    {
        // A copy of the manager in a later scene destroys itself and returns before subscribing,
        // so events are only hooked once.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;
        GameDataManager.GameDataDeletedEvent += OnGameDataDeleted;
    }

    void Start()
    {
        // Order matters: lookups must exist before FillMissions selects, and records must exist
        // before objects are created from them.
        Initialize();
        FillMissions();
        CreateMissionObjects();
        InvokeMissionObjectOnSceneLoaded();

        // Each step below returns without scheduling, so the reminder only fires when a refill is
        // pending and a slot and a mission are free.
        if (shouldNotifyNewMission)
        {
            NotifyNewMission();
        }
    }

    void NotifyNewMission()
    {
        GameData gameData = GameDataManager.gameData;
        DateTime now = DateTime.Now;

        // The refill time has already passed, so there is no future moment to remind at.
        if (now >= gameData.missionTokenRefillEndTime)
        {
            return;
        }

        if (gameData.MissionRecords.Count >= MaxMissionCount)
        {
            return;
        }

        if (!HasAvailableMission())
        {
            return;
        }

        NotificationManager.ScheduleLocalNotification(NotificationId.NewMission, gameData.missionTokenRefillEndTime, true);
    }

    void OnDestroy()
    {
        // Only the surviving instance subscribed in Awake, so only it unsubscribes.
        if (this == instance)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            GameDataManager.GameDataDeletedEvent -= OnGameDataDeleted;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        InvokeMissionObjectOnSceneLoaded();
    }

    void InvokeMissionObjectOnSceneLoaded()
    {
		// Null only if the property is reassigned; an empty list simply does nothing.
		if (missionObjects != null) 
		{
	        foreach (MissionObject missionObject in missionObjects)
	        {
	            missionObject.OnSceneLoaded();
	        }
		}
    }

    /// <summary>
    /// Initializes mission list and prefab list for later mission processing.
    /// </summary>
    static void Initialize()
    {
        // Load listed mission data and mission info lookup in 2 steps:
        missionInfoList = new List<MissionInfo>();
        missionInfoLookup = new Dictionary<string, MissionInfo>();
        
        TextAsset[] textAssets = Resources.LoadAll<TextAsset>(MissionInfoDirectoryInResources);
        foreach (TextAsset textAsset in textAssets)
        {
            MissionInfo info = DataSerializer.DeserializeXml<MissionInfo>(textAsset.text);
            if (info != null)
            {
                missionInfoList.Add(info);
                // A later asset with the same id overwrites the earlier lookup entry, but both
                // stay in missionInfoList.
                missionInfoLookup[info.id] = info;
            }
        }

        // Same steps for mission object prefabs:
        missionObjectPrefabs = new List<MissionObject>();
        missionObjectPrefabsLookup = new Dictionary<string, MissionObject>();

        GameObject[] prefabs = Resources.LoadAll<GameObject>(MissionObjectPrefabDirectoryInResources);
        foreach (GameObject prefab in prefabs)
        {
            MissionObject missionObject = prefab.GetComponent<MissionObject>();
            if (missionObject != null)
            {
                missionObjectPrefabs.Add(missionObject);
                // Keyed by the prefab's name, which is what MissionInfo.missionObjectTypeName must
                // match.
                missionObjectPrefabsLookup[missionObject.name] = missionObject;
            }
        }
    }

    /// <summary>
    /// Selects and adds mission to the new mission list until the
    /// current mission list is full or mission token run out.
    /// </summary>
    public static void FillMissions()
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return;
        }

        // Each AddMission consumes one token, so the loop ends when tokens run out, the list is
        // full, or no mission can be selected.
        while (gameData.missionToken > 0)
        {
            if (gameData.MissionRecords.Count >= MaxMissionCount)
            {
                break;
            }

            MissionInfo missionInfo = SelectMission();
            if (missionInfo == null)
            {
                break;
            }

            AddMission(missionInfo);
        }
    }

    /// <summary>
    /// Adds mission objects using mission records in current mission list.
    /// </summary>
    static void CreateMissionObjects()
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return;
        }

        foreach (MissionRecord record in gameData.MissionRecords)
        {
            CreateMissionObject(record);
        }
    }

    public static void ClearMissionObjects()
    {
        if (missionObjects == null)
        {
            return;
        }

        foreach (MissionObject missionObject in missionObjects)
        {
            if (missionObject != null)
            {
                Destroy(missionObject.gameObject);
            }
        }

        // Records in GameData are left intact; only the scene objects are removed.
        missionObjects.Clear();
    }

    /// <summary>
    /// Returns the mission data by id.
    /// </summary>
    public static MissionInfo GetMissionInfo(string id)
    {
        MissionInfo missionInfo = null;
        // Throws if id is null; an unknown id returns null.
        missionInfoLookup.TryGetValue(id, out missionInfo);

        return missionInfo;
    }

    static MissionObject GetMissionObjectPrefab(string prefabName)
    {
        MissionObject missionObject = null;
        missionObjectPrefabsLookup.TryGetValue(prefabName, out missionObject);

        return missionObject;
    }

    /// <summary>
    /// Determines whether the current mission list is full.
    /// </summary>
    public static bool IsCurrentMissionListFull()
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return false;
        }

        // Uses equality, so a count above MaxMissionCount reports not full.
        return gameData.MissionRecords.Count == MaxMissionCount;
    }

    public static bool HasAvailableMission()
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return false;
        }

        // Must apply the same filters as SelectMission so the reminder matches what could actually
        // be selected.
        foreach (MissionInfo missionInfo in missionInfoList)
        {
            // Can't select previously claimed mission even if chance succeeds.
            if (missionInfo == lastClaimedMissionInfo)
            {
                continue;
            }

            // Can't select mission record before mission object is claimed.
            MissionRecord record = gameData.GetMissionRecord(missionInfo.id);
            if (record != null)
            {
                continue;
            }

            // Can't select mission info if corresponding mission object is missing.
            MissionObject missionObjectPrefab = GetMissionObjectPrefab(missionInfo.missionObjectTypeName);
            if (missionObjectPrefab == null)
            {
                continue;
            }

            if (!missionInfo.IsMissionAvailable())
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Selects a mission based on its probability.
    /// Previously claimed mission is excluded.
    /// Mission that were added but not claimed are also excluded.
    /// </summary>
    static MissionInfo SelectMission()
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return null;
        }

        MissionInfo missionInfo = null;
        List<MissionInfo> availableMissionInfoList = new List<MissionInfo>();

        foreach (MissionInfo info in missionInfoList)
        {
            // Can't select previously claimed mission even if chance succeeds.
            if (info == lastClaimedMissionInfo)
            {
                continue;
            }

            // Can't select mission record before mission object is claimed.
            MissionRecord record = gameData.GetMissionRecord(info.id);
            if (record != null)
            {
                continue;
            }

            // Can't select mission info if corresponding mission object is missing.
            MissionObject missionObjectPrefab = GetMissionObjectPrefab(info.missionObjectTypeName);
            if (missionObjectPrefab == null)
            {
                continue;
            }

            if (!info.IsMissionAvailable())
            {
                continue;
            }

            availableMissionInfoList.Add(info);
        }

        if (availableMissionInfoList.Count > 0)
        {
            // Order of mission info entries in mission info list is crucial
            // for calculating probabilities. Since we may have excluded and
            // dropped some items from the mission info list, the indices left
            // may be confusing. So we shuffle the list first.
            ListHelper.Shuffle(availableMissionInfoList);

            // Roll the dice based on mission probability and select the mission.
            float[] probabiities = new float[availableMissionInfoList.Count];
            for (int i = 0; i < availableMissionInfoList.Count; i++)
            {
                probabiities[i] = availableMissionInfoList[i].probability;
            }

            int result = RandomHelper.ChooseProbability(probabiities);
            missionInfo = availableMissionInfoList[result];
        }

        return missionInfo;
    }

    static MissionObject GetMissionObject(string id)
    {
        for (int i = 0; i < missionObjects.Count; i++)
        {
            if (missionObjects[i].id == id)
            {
                return missionObjects[i];
            }
        }

        return null;
    }

    static void CreateMissionObject(MissionRecord record)
    {
        // Avoid duplicated mission objects:
        foreach (MissionObject missionObject in missionObjects)
        {
            // Compares by reference, so a different record with the same id still gets its own
            // object.
            if (missionObject.missionRecord == record)
            {
                return;
            }
        }

        // Provide a fail-safe in case of missing missions:
        MissionInfo info = GetMissionInfo(record.id);
        if (info == null)
        {
            return;
        }

        MissionObject prefab = GetMissionObjectPrefab(info.missionObjectTypeName);
        if (prefab == null)
        {
            return;
        }

        MissionObject mission = Instantiate(prefab);
        mission.id = record.id;
        mission.Initialize(record);
        // Parents under the manager's container; depends on instance being set.
        mission.transform.SetParent(instance.missionObjectContainer);

        missionObjects.Add(mission);
    }

    static void DestroyMissionObject(string id)
    {
        MissionObject missionObject = GetMissionObject(id);
        if (missionObject != null)
        {
            missionObjects.Remove(missionObject);
            Destroy(missionObject.gameObject);
        }
    }

    static void ClaimReward(MissionInfo info)
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return;
        }

        Reward reward = info.reward;
        if (reward == null)
        {
            return;
        }

        // Nothing is given and lastClaimedMissionInfo is not updated when the mission has no
        // reward.
        RewardManager.GiveReward(reward);

        lastClaimedMissionInfo = info;
    }

    static void AddMission(MissionInfo missionInfo)
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return;
        }

        MissionRecord record = new MissionRecord(missionInfo.id);
        gameData.AddMissionRecord(record);

        // The record is added before the object so Initialize can bind to it.
        CreateMissionObject(record);

        // Reduce the mission token by one after mission is actually added:
        gameData.ConsumeMissionToken();
    }

    static void RemoveMission(MissionRecord record)
    {
        GameData gameData = GameDataManager.gameData;
        if (gameData == null)
        {
            return;
        }

        gameData.RemoveMissionRecord(record);
        DestroyMissionObject(record.id);
    }

    /// <summary>
    /// Claims the reward of the mission and remove the mission.
    /// </summary>
    public static void ClaimAndRemoveMission(MissionObject missionObject)
    {
        ClaimReward(missionObject.missionInfo);
        // Claim first so lastClaimedMissionInfo is set before the mission is removed.
        RemoveMission(missionObject.missionRecord);
    }

    /// <summary>
    /// Randomly selects a new mission and replace the specific mission in the list.
    /// </summary>
    public static void ReplaceMission(MissionRecord record)
    {
        // Selecting before removing keeps the old record excluded, so a mission is never replaced
        // by itself; if nothing is selectable the old one stays.
        MissionInfo missionInfo = SelectMission();
        if (missionInfo == null)
        {
            return;
        }

        RemoveMission(record);
        AddMission(missionInfo);
    }

   public static void AddNewMission()
    {
        MissionInfo missionInfo = SelectMission();
        if (missionInfo == null)
        {
            return;
        }

        // Unlike FillMissions, this checks neither tokens nor the list size.
        AddMission(missionInfo);
    }

    /// <summary>
    /// Should be called when a mission is completed.
    /// </summary>
    public static void OnMissionCompleted(string id)
    {
        Debug.Log("Mission completed: " + id);

        if (MissionCompletedEvent != null)
        {
            MissionCompletedEvent.Invoke(id);
        }
    }

    void OnGameDataDeleted()
    {
        ClearMissionObjects();
    }

    public static Sprite LoadMissionIcon(MissionInfo missionInfo)
    {
        // Missions with no icon name return null rather than loading from the directory root.
        if (string.IsNullOrEmpty(missionInfo.icon))
        {
            return null;
        }

        string spriteFileName = string.Format("{0}/{1}", MissionIconDirectoryInResources, missionInfo.icon);
        return Resources.Load<Sprite>(spriteFileName);
    }
}
