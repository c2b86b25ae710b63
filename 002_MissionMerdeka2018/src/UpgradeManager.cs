/*
 * Upgrades a player can buy for max HP, the weapon and each gadget. Each concrete UpgradeItem
 * reads its current level from saved game data, and its base level, limit and per-level cost from
 * static player or gadget info. UpgradeItemInfo supplies language-specific names, descriptions and
 * icon names per level. UpgradeItemInfoManager deserializes items and their info from XML
 * resources and caches one list per player, setting playerId on each item; the HP and weapon
 * getters need it. Callers check CanUpgrade, then Upgrade raises the saved level and broadcasts
 * messages.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// XmlInclude lets XmlSerializer turn a data file into one of these three concrete types when the
/// declared type is this abstract base.
/// </summary>
[Serializable]
[XmlInclude(typeof(UpgradeItem_HP))]
[XmlInclude(typeof(UpgradeItem_Weapon))]
[XmlInclude(typeof(UpgradeItem_Gadget))]
public abstract class UpgradeItem {

    /// <summary>
    /// Set by LoadPlayerUpgradeItems after deserialization; HP and weapon items use it to find the
    /// player's stats and info.
    /// </summary>
    public CharacterId playerId;

    public UpgradeItemInfo itemInfo { get; set; }

    public abstract string id { get; }
    public abstract int baseLevel { get; }
    public abstract int currentLevel { get; }
    public abstract int levelLimit { get; }
    public abstract int upgradeCost { get; }

    /// <summary>
    /// Share of the way from base level to limit: base 3, limit 8 and current 5 give 2 / 5 = 0.4,
    /// clamped to the range 0 to 1.
    /// </summary>
    public float levelProgressPercent {
        get {
            return Mathf.Clamp01((float)(currentLevel - baseLevel) / (levelLimit - baseLevel));
        }
    }

    public string currentName {
        get {
            return itemInfo.GetName(currentLevel);
        }
    }

    public string currentDescription {
        get {
            return itemInfo.GetDescription(currentLevel);
        }
    }

    public string currentIcon {
        get {
            return itemInfo.GetIcon(currentLevel);
        }
    }

    public bool ReachLevelLimit() {
        return currentLevel >= levelLimit;
    }

    /// <summary>
    /// Checks the limit and whether currency covers the next level's cost; it spends nothing.
    /// </summary>
    public virtual bool CanUpgrade() {
        if (currentLevel >= levelLimit) {
            return false;
        }

        if (GameDataManager.gameData.currency < upgradeCost) {
            return false;
        }

        return true;
    }

    public void Upgrade() {
        // ApplyUpgrade runs first so OnUpgraded sees the new level when testing for the limit.
        ApplyUpgrade();
        OnUpgraded();
    }

    public virtual void ApplyUpgrade() {

    }

    public virtual void OnUpgraded() {
        // Counts the upgrade in game statistics and broadcasts NewUpgrade, plus
        // UpgradeLimitReached when this upgrade hit the limit.
        GameDataManager.gameData.gameStatistics.upgradeCount++;

        Messenger.Broadcast<UpgradeItem>("NewUpgrade", this );
        if (ReachLevelLimit()) {
            Messenger.Broadcast<UpgradeItem>("UpgradeLimitReached", this );
        }
    }

    public abstract void Downgrade();
}

[Serializable]
public class UpgradeItem_HP : UpgradeItem {
    public const string Id = "HP";

    public override string id {
        get {
            return Id;
        }
    }

    public override int baseLevel {
        get {
            PlayerInfo playerInfo = PlayerInfoManager.GetPlayerInfo(playerId);
            return playerInfo.hpUpgradeInfo.baseLevel;
        }
    }

    /// <summary>
    /// The HP level is the stored hpMax value itself, so each upgrade adds one to max HP.
    /// </summary>
    public override int currentLevel {
        get {
            PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(playerId);
            return playerStatsData.hpMax;
        }
    }

    public override int levelLimit {
        get {
            UpgradeInfo upgradeInfo = PlayerInfoManager.GetPlayerInfo(playerId).hpUpgradeInfo;
            return upgradeInfo.limit;
        }
    }

    public override int upgradeCost {
        get {
            UpgradeInfo upgradeInfo = PlayerInfoManager.GetPlayerInfo(playerId).hpUpgradeInfo;
            // Cost of the next level, not the current one.
            return upgradeInfo.GetCostForLevel(currentLevel + 1);
        }
    }

    public override void ApplyUpgrade() {
        base.ApplyUpgrade();

        PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(playerId);
        playerStatsData.hpMax++;
    }

    public override void Downgrade() {
        PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(playerId);
        // Max HP never drops below 1 through a downgrade.
        if (playerStatsData.hpMax > 1) {
            playerStatsData.hpMax--;
        }
    }
}

[Serializable]
public class UpgradeItem_Weapon : UpgradeItem {
    public string weaponId;

    public override string id {
        get {
            return weaponId;
        }
    }

    public override int baseLevel {
        get {
            UpgradeInfo upgradeInfo = PlayerInfoManager.GetPlayerInfo(playerId).weaponUpgradeInfo;
            return upgradeInfo.baseLevel;
        }
    }

    public override int currentLevel {
        get {
            PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(playerId);
            return playerStatsData.weaponLevel;
        }
    }

    public override int levelLimit {
        get {
            UpgradeInfo upgradeInfo = PlayerInfoManager.GetPlayerInfo(playerId).weaponUpgradeInfo;
            return upgradeInfo.limit;
        }
    }

    public override int upgradeCost {
        get {
            UpgradeInfo upgradeInfo = PlayerInfoManager.GetPlayerInfo(playerId).weaponUpgradeInfo;
            return upgradeInfo.GetCostForLevel(currentLevel + 1);
        }
    }

    public override void ApplyUpgrade() {
        base.ApplyUpgrade();

        PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(playerId);
        playerStatsData.weaponLevel++;
    }

    public override void Downgrade() {
        PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(playerId);
        // The weapon level never drops below 1 through a downgrade.
        if (playerStatsData.weaponLevel > 1) {
            playerStatsData.weaponLevel--;
        }
    }
}

[Serializable]
public class UpgradeItem_Gadget : UpgradeItem {
    public GadgetId gadgetId;

    public override string id {
        get {
            return gadgetId.ToString();
        }
    }

    public override int baseLevel {
        get {
            GadgetInfo info = GadgetInfoManager.GetGadgetInfo(gadgetId);
            return info.upgradeInfo.baseLevel;
        }
    }

    public override int currentLevel {
        get {
            GadgetStatsData gadgetStatsData = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
            // A gadget with no stats record counts as level 0.
            if (gadgetStatsData == null) {
                return 0;
            }
            return gadgetStatsData.level;
        }
    }

    public override int levelLimit {
        get {
            GadgetInfo info = GadgetInfoManager.GetGadgetInfo(gadgetId);
            return info.upgradeInfo.limit;
        }
    }

    public override int upgradeCost {
        get {
            GadgetInfo info = GadgetInfoManager.GetGadgetInfo(gadgetId);
            return info.upgradeInfo.GetCostForLevel(currentLevel + 1);
        }
    }

    public override void ApplyUpgrade() {
        base.ApplyUpgrade();

        GadgetStatsData gadgetStatsData = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
        gadgetStatsData.level++;
    }

    public override void Downgrade() {
        GadgetStatsData gadgetStatsData = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
        if (gadgetStatsData.level > 1) {
            gadgetStatsData.level--;
        }
    }
}

[Serializable]
public class UpgradeItemInfo {
    public string[] names;
    public string[] descriptions;
    public string[] icons;

    /// <summary>
    /// Level 1 maps to index 0, and out-of-range levels clamp to the ends: with three names, level
    /// 0 gives the first and level 5 the third. GetDescription and GetIcon index the same way.
    /// </summary>
    public virtual string GetName(int level) {
        int index = Mathf.Clamp(level - 1, 0, names.Length - 1);
        return names[index];
    }

    public string GetDescription(int level) {
        int index = Mathf.Clamp(level - 1, 0, descriptions.Length - 1);
        return descriptions[index];
    }

    public string GetIcon(int level) {
        int index = Mathf.Clamp(level - 1, 0, icons.Length - 1);
        return icons[index];
    }
}

public static class UpgradeItemInfoManager {

    public static List<UpgradeItem> upgradeItems { get; private set; }

    private const string UpgradeItemDataDirectoryInResources = "UpgradeItems/Data";
    private const string UpgradeItemInfoDirectoryInResources = "UpgradeItems/Info";
    private const string UpgradeItemIconDirectoryInResources = "UpgradeItems/Icons";

    private const string UpgradeItemDataPrefix = "UpgradeItem_";
    private const string UpgradeItemInfoPrefix = "UpgradeItemInfo_";

    public static UpgradeItem_HP LoadUpgradeItem_HP() {
        return LoadUpgradeItem(UpgradeItem_HP.Id) as UpgradeItem_HP;
    }

    public static UpgradeItem_Weapon LoadUpgradeItem_Weapon(string weaponId) {
        // The as-cast yields null if the file holds another UpgradeItem type; the requested id is
        // then written onto the item.
        UpgradeItem_Weapon upgradeItemWeapon = LoadUpgradeItem(weaponId) as UpgradeItem_Weapon;
        upgradeItemWeapon.weaponId = weaponId;
        return upgradeItemWeapon;
    }

    public static UpgradeItem_Gadget LoadUpgradeItem_Gadget(GadgetId gadgetId) {
        UpgradeItem_Gadget upgradeItemGadget = LoadUpgradeItem(gadgetId.ToString()) as UpgradeItem_Gadget;
        upgradeItemGadget.gadgetId = gadgetId;
        return upgradeItemGadget;
    }

    public static UpgradeItem LoadUpgradeItem(string upgradetItemId) {
        // For HP this loads UpgradeItems/Data/UpgradeItem_HP.
        string resourcesPath = string.Format("{0}/{1}{2}", UpgradeItemDataDirectoryInResources, UpgradeItemDataPrefix, upgradetItemId);
        UpgradeItem upgradeItem = DataSerializer.DeserializeXmlInResources<UpgradeItem>(resourcesPath);

        upgradeItem.itemInfo = LoadUpgradeItemInfo(upgradetItemId);
        return upgradeItem;
    }

    public static UpgradeItemInfo LoadUpgradeItemInfo(string upgradetItemId) {
        // The info path includes the current language, as in
        // UpgradeItems/Info/<language>/UpgradeItemInfo_HP for HP.
        string resourcesPath = string.Format("{0}/{1}/{2}{3}", UpgradeItemInfoDirectoryInResources, LocalizationManager.currentLanguage, UpgradeItemInfoPrefix, upgradetItemId);
        UpgradeItemInfo upgradeItemInfo = DataSerializer.DeserializeXmlInResources<UpgradeItemInfo>(resourcesPath);
        return upgradeItemInfo;
    }

    public static Sprite LoadIcon(UpgradeItem upgradetItem) {
        // The icon file is picked by current level, so it changes as the item is upgraded.
        string resourcesPath = string.Format("{0}/{1}", UpgradeItemIconDirectoryInResources, upgradetItem.itemInfo.GetIcon(upgradetItem.currentLevel));
        return Resources.Load<Sprite>(resourcesPath);
    }

    /// <summary>
    /// One list per player, built on the first request for that player.
    /// </summary>
    private static Dictionary<CharacterId, List<UpgradeItem>> playerUpgradeItemsTable = new Dictionary<CharacterId, List<UpgradeItem>>();

    public static List<UpgradeItem> LoadPlayerUpgradeItems(CharacterId playerId) {

        List<UpgradeItem> upgradeItems = null; 
        // A cached list is returned as the same instance, along with the itemInfo loaded on the
        // first request.
        if (playerUpgradeItemsTable.TryGetValue(playerId, out upgradeItems)) {
            return upgradeItems;
        }

        upgradeItems = new List<UpgradeItem>();
        UpgradeItem upgradeItem = null;
        
        // Hp
        upgradeItem = LoadUpgradeItem_HP();
        upgradeItems.Add(upgradeItem);

        // Weapon
        PlayerInfo playerInfo = PlayerInfoManager.GetPlayerInfo(playerId);
        // Players without a weapon id get no weapon item.
        if (!string.IsNullOrEmpty(playerInfo.weaponId)) {
            upgradeItem = LoadUpgradeItem_Weapon(playerInfo.weaponId);
            upgradeItems.Add(upgradeItem);
        }

        // Gadget
        var gadgetInfos = GadgetInfoManager.GetPlayerGadgetInfo(playerId);
        for (int i = 0; i < gadgetInfos.Count; i++) {
            upgradeItem = LoadUpgradeItem_Gadget(gadgetInfos[i].id);
            upgradeItems.Add(upgradeItem);
        }

        // playerId is assigned after every item is loaded; the level and cost getters of the HP
        // and weapon items depend on it.
        foreach (var item in upgradeItems) {
            item.playerId = playerId;
        }

        playerUpgradeItemsTable.Add(playerId, upgradeItems);
        return upgradeItems;
    }
}
