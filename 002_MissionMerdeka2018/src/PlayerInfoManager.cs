/*
 * Static access to player data: on first use, the static constructor deserializes a PlayerInfo
 * list from the XML resource Data/PlayerData and indexes it by CharacterId. The load methods build
 * Resources paths from a fixed directory, an optional prefix and the id. For a player icon, the
 * path is Players/Icons/Icon followed by the CharacterId name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public static class PlayerInfoManager {
    private const string PlayerDataFileInResources = "Data/PlayerData";

    private const string PlayerIconPrefix = "Icon";
    private const string PlayerIconDirectoryInResources = "Players/Icons";

    private const string PlayerWeaponIconPrefix = "Weapon";
    private const string PlayerWeaponIconDirectoryInResources = "Weapons/Icons";
    private const string PlayerWeaponPrefabDirectoryInResources = "Weapons/Prefabs";

    private const string PlayerPrefabPrefix = "Player";
    private const string PlayerPrefabDirectoryInResources = "Players/Prefabs";
    private const string PlayerModelPrefabDirectoryInResources = "Players/Models";

    static List<PlayerInfo> playerInfoList;
    static Dictionary<CharacterId, PlayerInfo> playerInfoLookup;

    /// <summary>
    /// Runs Initialize once, before the first use of any member.
    /// </summary>
    static PlayerInfoManager() {
        Initialize();
    }

    private static void Initialize() {
        playerInfoList = DataSerializer.DeserializeXmlInResources<List<PlayerInfo>>(PlayerDataFileInResources);
        // On failure the error is logged and the lookup is never built, so GetAllPlayerInfo
        // returns null.
        if (playerInfoList == null) {
            Debug.LogError("Failed to load player data in Resources/Data/PlayerData");
            return;
        }        


        playerInfoLookup = new Dictionary<CharacterId, PlayerInfo>();
        foreach (var playerInfo in playerInfoList) {
            // Indexer assignment means a repeated id replaces the earlier entry in the lookup
            // instead of throwing; the list still holds both.
            playerInfoLookup[playerInfo.id] = playerInfo;
        }
    }


    public static List<PlayerInfo> GetAllPlayerInfo() {
        return playerInfoList;
    }

    public static PlayerInfo GetPlayerInfo(CharacterId playerId) {
        PlayerInfo playerInfo = null;
        // An unknown id leaves playerInfo null, so null is returned.
        playerInfoLookup.TryGetValue(playerId, out playerInfo);
        return playerInfo;
    }

    public static Sprite LoadPlayerIcon(CharacterId playerId) {
        string resourcesPath = string.Format("{0}/{1}{2}", PlayerIconDirectoryInResources, PlayerIconPrefix, playerId.ToString());
        return Resources.Load<Sprite>(resourcesPath);
    }

    public static Sprite LoadPlayerWeaponIcon(string weaponId) {

        // A null or empty id returns null without a Resources lookup.
        if (string.IsNullOrEmpty(weaponId)) {
            return null;
        }
        
        // Weapon paths use the id as-is, with no prefix.
        string resourcesPath = string.Format("{0}/{1}", PlayerWeaponIconDirectoryInResources, weaponId );
        return Resources.Load<Sprite>( resourcesPath );
    }

    public static GameObject LoadPlayerWeaponPrefab(string weaponId) {

        if (string.IsNullOrEmpty(weaponId)) {
            return null;
        }

        string resourcesPath = string.Format("{0}/{1}", PlayerWeaponPrefabDirectoryInResources, weaponId );
        return Resources.Load<GameObject>( resourcesPath );
    }

    public static GameObject LoadPlayerPrefab(CharacterId playerId) {
        string resourcesPath = string.Format("{0}/{1}{2}", PlayerPrefabDirectoryInResources, PlayerPrefabPrefix, playerId.ToString());
        return Resources.Load<GameObject>(resourcesPath);
    }

    /// <summary>
    /// Unlike the weapon loaders, the model name is not checked before building the path.
    /// </summary>
    public static GameObject LoadPlayerModelPrefab(string modelName) {
        string resourcesPath = string.Format("{0}/{1}", PlayerModelPrefabDirectoryInResources, modelName);
        return Resources.Load<GameObject>(resourcesPath);
    }
}
