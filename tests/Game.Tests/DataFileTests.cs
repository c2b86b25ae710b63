/*
 * Loads the game's shipped data files through each manager or loader and compares one short string
 * per file, built from a count and one known entry, with the expected text. Two dictionaries map
 * each file or folder to a lambda. Each theory starts a fresh game with TestGame.Fresh() and then
 * calls the lambda its key names. A separate theory checks that the default and debug saves come
 * from their own data files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Every data file the game ships, read through the game's own loader for it.</summary>
public class DataFileTests
{
    /// <summary>
    /// The default save gives player level 1 with one debut character; the debug save gives level 5
    /// with nine.
    /// </summary>
    [Theory]
    [InlineData(false, 1, 1)]
    [InlineData(true, 5, 9)]
    public void ANewSaveIsMadeFromItsDataFile(bool debug, int playerLevel, int debutCharacters)
    {
        TestGame.Fresh();
        if (debug) GameDataManager.ResetGameDataDebug();
        else GameDataManager.ResetGameDataDefault();
        Assert.Equal(playerLevel, GameDataManager.gameData.playerLevelStats.level);
        Assert.Equal(debutCharacters, GameDataManager.gameData.DebutCharacters.Count);
    }

    /// <summary>What each manager read from its list file: the count and one known entry.</summary>
    static readonly Dictionary<string, Func<string>> Lists = new Dictionary<string, Func<string>>
    {
        { "Data/PlayerData", () => PlayerInfoManager.GetAllPlayerInfo().Count + " " + PlayerInfoManager.GetPlayerInfo(CharacterId.Ali).weaponId },
        { "Data/GadgetData", () => GadgetInfoManager.GetAllGadgetInfo().Count + " " + GadgetInfoManager.GetGadgetInfo(GadgetId.DashBoots).name },
        { "Data/EnemyData", () => EnemyInfoManager.GetAllEnemyInfo().Count + " " + EnemyInfoManager.GetEnemyInfo(EnemyId.CodeDroid).name },
        { "Data/WorldLevelData", () => LevelInfoManager.GetWorldLevelInfo(3).lastLevel + " " + LevelInfoManager.GetWorldLevelInfo(3).worldName },
        { "Data/LevelResultBenchmarkList", () => LevelInfoManager.GetLevelResultBenchmark(2).clearTime.ToString() },
        { "Data/LevelPassData", () => LevelInfoManager.GetLevelPassInfoList().Count + " " + LevelInfoManager.GetLevelPassInfo(2).productId },
        { "Data/DailyRewardSets", () => RewardManager.GetDailyReward(0, 1).amount + " " + RewardManager.GetDailyReward(1, 0).type },
        { "Achievement/Data/AchievementDataList", () => { AchievementManager.LoadAchievementDataList(); return AchievementManager.achievementDataList.Count + " " + AchievementManager.GetAchievementData(AchievementId.CompleteLevel_First).name; } },
        { "Arena/Data/ArenaInfoList", () => ArenaInfoManager.arenaInfoList.Count + " " + ArenaInfoManager.GetArenaInfo(ArenaId.HexZone).entranceFee },
        { "LocalBundleInfoList", () => string.Join(" ", GameBundleManager.LoadLocalBundleInfoList().Select(b => b.bundleName)) },
        { "CustomAssetBundleManifest", () => GameBundleManager.LoadCustomAssetBundleManifest().assetBundleScenesInfoList.Single(b => b.scenes.Contains("World_2_Level_25")).bundleName },
        { "Notification/NotificationInfoList", () => { NotificationManager.ScheduleLocalNotification(NotificationId.DailyReward, DateTime.Now, true); return Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Last().Title; } },
    };

    /// <summary>
    /// Each expected string is exactly what the keyed lambda joins: for PlayerData, 9 Yoyo_Default
    /// is nine player infos, a space and Ali's weapon id, and 1 500 is one arena and the hex zone's
    /// entrance fee. Notification/NotificationInfoList schedules the daily reward notification and
    /// reads the title of the last one the plugin's NotificationManager holds.
    /// </summary>
    [Theory]
    [InlineData("Data/PlayerData", "9 Yoyo_Default")]
    [InlineData("Data/GadgetData", "26 Aero Boots")]
    [InlineData("Data/EnemyData", "36 Code Droid")]
    [InlineData("Data/WorldLevelData", "100 Mission Showdown")]
    [InlineData("Data/LevelResultBenchmarkList", "70")]
    [InlineData("Data/LevelPassData", "2 levelpass_missioninferno")]
    [InlineData("Data/DailyRewardSets", "200 Currency")]
    [InlineData("Achievement/Data/AchievementDataList", "30 First Steps")]
    [InlineData("Arena/Data/ArenaInfoList", "1 500")]
    [InlineData("LocalBundleInfoList", "missionellatec2018 missionazurium")]
    [InlineData("CustomAssetBundleManifest", "missioninferno")]
    [InlineData("Notification/NotificationInfoList", "Daily reward")]
    public void AListFileIsReadByItsManager(string file, string read)
    {
        TestGame.Fresh();
        // A key absent from Lists throws KeyNotFoundException, so every InlineData row needs an
        // entry there.
        Assert.Equal(read, Lists[file]());
    }

    /// <summary>What each loader read from a file of its own (per language, per item or per folder).</summary>
    static readonly Dictionary<string, Func<string>> Files = new Dictionary<string, Func<string>>
    {
        { "LevelInfo", () => LevelInfoManager.LoadLevelInfo(1).objective },
        { "UpgradeItems", () => UpgradeItemInfoManager.LoadUpgradeItem_HP().itemInfo.GetName(1) },
        { "Items/Data", () => ItemDataManager.LoadAllItemDefinitions().Count + " " + ItemDataManager.LoadItemDescription("Ali_Default").name + " " + ItemDataManager.LoadDefaultInventoryInfo().defaultInventoryEntries.Count },
        { "Dialog", () => DialogInfoManager.LoadDialogInfo("Dialog_Test").content[1].text },
        { "RankedMission", () => RankedMissionInfoManager.GetMissionsByRanking(3).missions.Count + " " + RankedMissionInfoManager.GetMissionInfo(1, 1).clearRequirement },
        { "Arena/Data/LevelData", () => ArenaLevelDataManager.LoadLevelData(ArenaLevelDataManager.LoadLevelDataAsset(ArenaId.HexZone)).roundInfoList[0].enemyWaveSets[0].waveInfoList[0].spawnInfoList.Length.ToString() },
        { "Mission/Data", () => { Engine.Build(() => new GameObject("MissionManager").AddComponent<MissionManager>()); Engine.Step(); return MissionManager.GetMissionInfo("Mission_DestroyCodeDrone").reward.id; } },
    };

    /// <summary>
    /// In 27 Ali (Standard) 2, 27 is the item definition count, the middle part is Ali_Default's
    /// description name and 2 is the default inventory's entry count; 10 165 is the rank-3 mission
    /// count and the clear requirement of mission (1, 1).
    /// </summary>
    [Theory]
    [InlineData("LevelInfo", "Reach the exit.")]
    [InlineData("UpgradeItems", "Max HP")]
    [InlineData("Items/Data", "27 Ali (Standard) 2")]
    [InlineData("Dialog", "Loud and clear.")]
    [InlineData("RankedMission", "10 165")]
    [InlineData("Arena/Data/LevelData", "2")]
    [InlineData("Mission/Data", "SmallRecovery")]
    public void AFileOfItsOwnIsReadByItsLoader(string folder, string read)
    {
        TestGame.Fresh();
        // The lambda runs after TestGame.Fresh(); for Mission/Data it also builds a MissionManager
        // and takes one step before the lookup.
        Assert.Equal(read, Files[folder]());
    }
}
