using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Serializable class for arena level data.
/// </summary>
[Serializable]
public class ArenaLevelData
{
    /* Constants */
    /* Types */
    /* Fields */
    /* Properties */
    /* Events */
    /* Methods */
    public ArenaLevelData()
    {
    }

    // Level data to be serialized seperately for each level/platform
    public ArenaRoundInfo[] roundInfoList;
}

/// <summary>
/// DataManager to load and set arena level data.
/// </summary>
public class ArenaLevelDataManager : Singleton<ArenaLevelDataManager>
{
    /* Constants */
    private const string ArenaLevelDataDirectoryInResources = "Arena/Data/LevelData";
    private const string ArenaLevelDataPrefix = "ArenaLevelData_";  // Xml file names will be like ArenaLevelData_<arenaId>.xml

    /* Types */
    // Assigning entrance info is temporary solution to load the level data depends on selection.
    // Replace this method with static fields to load desired level data asset when asset bundle is ready.
    private static ArenaEntranceInfo entranceInfo { get; set; }

    /* Fields */
    public CharacterId characterId;
    public ArenaId arenaId;
    public TextAsset levelDataAsset;

    /* Properties */
    public static ArenaLevelData levelData
    {
        get;
        private set;
    }

    /* Events */
    /* Methods */
    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Load level data from Resources folder
        if (entranceInfo != null)
        {
            this.characterId = entranceInfo.characterId;
            this.arenaId = entranceInfo.arenaId;
            levelDataAsset = LoadLevelDataAsset(this.arenaId);
        }

        // Load default data if nothing is set from entrance method in the previous scene
        if (levelDataAsset == null)
        {
            levelDataAsset = LoadLevelDataAsset(this.arenaId);
        }

        LoadLevelData(levelDataAsset);
    }

    public static void SetEntranceInfo(ArenaId arenaId, CharacterId characterId)
    {
        entranceInfo = new ArenaEntranceInfo(arenaId, characterId);
    }

    public static TextAsset LoadLevelDataAsset(ArenaId arenaId)
    {
        string resourcePath = string.Format("{0}/{1}{2}",
            ArenaLevelDataDirectoryInResources, ArenaLevelDataPrefix, arenaId.ToString());
        return Resources.Load<TextAsset>(resourcePath);
    }

    public static ArenaLevelData LoadLevelData(TextAsset levelDataAsset)
    {
        // Throws if no asset was found for the arena, because levelDataAsset is null.
        levelData = DataSerializer.DeserializeXml<ArenaLevelData>(levelDataAsset.text);
        return levelData;
    }
}
