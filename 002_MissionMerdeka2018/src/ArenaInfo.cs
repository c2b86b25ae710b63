/*
 * Describes arenas from an XML list in Resources and looks up their data and images. The static
 * constructor runs on first use of ArenaInfoManager, deserializes the list and indexes it by arena
 * id. GetArenaInfo reads from that index. ArenaInfo reads GameDataManager.gameData to check the
 * entrance fee against currency and to keep only characters that have debuted. Each Load method
 * builds a "directory/prefix + enum name" path and returns what Resources.Load finds there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Info for arena.
///</summary>
[Serializable]
public class ArenaInfo
{
    /* Fields */
    public ArenaId arenaId;
    public string name;
    public int entranceFee = 1000;
    public List<CharacterId> selectableCharacterIds;

    /* Methods */
    public ArenaInfo()
    {
    }

    /// <summary>
    /// Entry is allowed when currency is at least the fee. With the default fee of 1000, currency
    /// 1000 passes and 999 fails. Currency is cast to int before the comparison.
    /// </summary>
    public bool CanEnter()
    {
        // Check entrance fee
        if ((int)GameDataManager.gameData.currency < entranceFee)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a new list on each call and keeps the order of selectableCharacterIds.
    /// </summary>
    public List<CharacterId> GetSelectableAndAvailableCharacterIds()
    {
        List<CharacterId> characterIds = new List<CharacterId>();

        foreach (var characterId in selectableCharacterIds)
        {
            if (GameDataManager.gameData.IsCharacterDebuted(characterId))
            {
                characterIds.Add(characterId);
            }
        }

        return characterIds;
    }
}

/// <summary>
/// Static class to load arena info on demand.
/// </summary>
public static class ArenaInfoManager
{
    /* Constants */
    private const string ArenaInfoListInResources = "Arena/Data/ArenaInfoList";  // Save file seralized from ArenaInfoList object
    private const string PlayerPortraitDirectoryInResources = "Arena/Images/Players";
    private const string PlayerPortraitPrefix = "Portrait_";
    private const string ArenaPreviewImageDirectoryInResources = "Arena/Images/Arena";
    private const string ArenaPreviewImagePrefix = "ArenaPreview_";
    private const string CharacterSelectionImageDirectoryInResources = "Arena/Images/CharacterSelection";
    private const string CharacterSelectionImagePrefix = "CharacterSelection_";

    /* Types */

    /* Fields */
    private static Dictionary<ArenaId, ArenaInfo> arenaInfoLookup;

    /* Properties */
    public static List<ArenaInfo> arenaInfoList
    {
        get;
        private set;
    }

    /* Methods */
    static ArenaInfoManager()
    {
        Initialize();
    }

    private static void Initialize()
    {
        arenaInfoList = DataSerializer.DeserializeXmlInResources<List<ArenaInfo>>
            (ArenaInfoListInResources);
        // When the load fails, the method returns before arenaInfoLookup is created, and
        // GetArenaInfo relies on that lookup.
        if (arenaInfoList == null)
        {
            Debug.LogError("Failed to load Arena info list in Resources/" +
                ArenaInfoListInResources);
            return;
        }

        arenaInfoLookup = new Dictionary<ArenaId, ArenaInfo>();
        foreach (ArenaInfo arenaInfo in arenaInfoList)
        {
            // Dictionary.Add throws on a repeated key, so each arena id in the XML list must be
            // unique.
            arenaInfoLookup.Add(arenaInfo.arenaId, arenaInfo);
        }
    }

    public static ArenaInfo GetArenaInfo(ArenaId arenaId)
    {
        ArenaInfo arenaInfo = null;
        arenaInfoLookup.TryGetValue(arenaId, out arenaInfo);

        return arenaInfo;
    }

    public static Sprite LoadPlayerPortrait(CharacterId characterId)
    {
        // The enum member's name becomes the file name, so the path is
        // Arena/Images/Players/Portrait_ followed by that name. Resources.Load returns null when
        // no sprite is at that path.
        string resourcePath = string.Format("{0}/{1}{2}",
            PlayerPortraitDirectoryInResources, PlayerPortraitPrefix, characterId.ToString());
        return Resources.Load<Sprite>(resourcePath);
    }

    public static Sprite LoadArenaPreviewImage(ArenaId arenaId)
    {
        string resourcePath = string.Format("{0}/{1}{2}",
            ArenaPreviewImageDirectoryInResources, ArenaPreviewImagePrefix, arenaId.ToString());
        return Resources.Load<Sprite>(resourcePath);
    }

    public static Sprite LoadCharacterSelectionImage(CharacterId characterId)
    {
        string resourcePath = string.Format("{0}/{1}{2}",
            CharacterSelectionImageDirectoryInResources, CharacterSelectionImagePrefix, characterId.ToString());
        return Resources.Load<Sprite>(resourcePath);
    }
}
