/*
 * Converts between overall level numbers, build scene indices and world/sub-level pairs, and gates
 * levels behind purchasable level passes. Three XML lists are loaded in the static constructor:
 * world ranges, clear-time benchmarks and pass offers. A failed load is only logged and leaves
 * that list null. IsEligibleToPlayLevel and the PromptForLevelPassPurchase overloads combine the
 * pass data, the player's saved passes and a message box so locked levels can be bought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class LevelInfo {
    public int level;
    
    public string briefing;

    public string objective;
}

public static class LevelInfoManager {
    /// <summary>
    /// Level n lives at scene index n + 16 in ProjectConstants.Scenes.AllScenes, so level 1 is
    /// index 17.
    /// </summary>
    private const int LevelSceneIndexOffset = 16;

    private const string LevelInfoDirectoryInResources = "LevelInfo";

    private const string PrefixLevelInfo = "LevelInfo_";

    private const string WorldLevelDataInResources = "Data/WorldLevelData";

    private const string LevelResultBenchmarkListInResources = "Data/LevelResultBenchmarkList";

    private const string LevelPassDataInResources = "Data/LevelPassData";

    private const string LevelPassProductBannerDirectoryInResources = "LevelPassProductBanners";

    static LevelInfoManager() {
        Initialize();
    }

    private static List<WorldLevelInfo> worldLevelInfoList;
    private static List<LevelResultBenchmark> levelResultBenchmarkList;
    private static List<LevelPassInfo> levelPassInfoList;
    private const string MessageLevelPassPurchasePrompt = "The levels must be purchased in order to be played.\nProceed to purchase?";

    private static void Initialize() {
        worldLevelInfoList = DataSerializer.DeserializeXmlInResources<List<WorldLevelInfo>>(WorldLevelDataInResources);
        if (worldLevelInfoList == null) {
            Debug.LogError("Failed to load world level data in Resources/" + WorldLevelDataInResources);
        }

        levelResultBenchmarkList = DataSerializer.DeserializeXmlInResources<List<LevelResultBenchmark>>(LevelResultBenchmarkListInResources);
        if (levelResultBenchmarkList == null) {
            Debug.LogError("Failed to load level result benchmark list in Resources/" + LevelResultBenchmarkListInResources);
        }

        levelPassInfoList = DataSerializer.DeserializeXmlInResources<List<LevelPassInfo>>(LevelPassDataInResources);
        if (levelPassInfoList == null) {
            Debug.LogError("Failed to load level pass data in Resources/" + LevelPassDataInResources);
        }
    }

    public static int GetLevelSceneIndex(int level) {
        return level + LevelSceneIndexOffset;
    }

    public static string GetLevelSceneName(int level) {
        // level must map to an index inside AllScenes, or the array access throws.
        return ProjectConstants.Scenes.AllScenes[GetLevelSceneIndex(level)];
    }

    public static int GetLevelTotal() {
        // Counts the scenes after the offset: with 30 scenes the total is 30 - 1 - 16 = 13,
        // meaning levels 1 to 13 at indices 17 to 29.
        return ProjectConstants.Scenes.AllScenes.Length - 1 - LevelSceneIndexOffset;
    }

    public static int GetCurrentLevel() {
        // If the active scene is not in AllScenes, IndexOf gives -1 and the level comes out as
        // -17; scenes at or below the offset give zero or less.
        var sceneIndex = System.Array.IndexOf(ProjectConstants.Scenes.AllScenes, SceneManager.GetActiveScene().name);
        var currentLevel = sceneIndex - LevelSceneIndexOffset;
        return currentLevel;
    }

    public static WorldLevel GetCurrentWorldLevel() {
        return GetWorldLevel(GetCurrentLevel());
    }

    public static bool IsLevelEnabledInBuild(int level) {
        // Uses the same index mapping; the level counts as built in only when its scene name
        // appears in AllEnabledScenes.
        var sceneIndex = LevelInfoManager.GetLevelSceneIndex(level);
        var sceneName = ProjectConstants.Scenes.AllScenes[sceneIndex];
        var isEnabled = ProjectConstants.Scenes.AllEnabledScenes.Contains(sceneName);
        
        return isEnabled;
    }

    public static WorldLevel GetWorldLevel(int level) {
        // If no world range contains the level, the result is world 0 and sub-level 0.
        int world = 0, subLevel = 0;

        for (int i = 0; i < worldLevelInfoList.Count; i++) {
            var worldLevelInfo = worldLevelInfoList[i];
            if (level >= worldLevelInfo.startLevel && level <= worldLevelInfo.lastLevel) {
                world = worldLevelInfo.world;
                // Sub-levels count from 1: with a range of 6 to 10, level 8 gives sub-level 8 - 6
                // + 1 = 3.
                subLevel = (level - worldLevelInfo.startLevel + 1);
                break;
            }
        }

        return new WorldLevel(world, subLevel);
    }

    public static int GetOverallLevel(WorldLevel worldLevel) {
        for (int i = 0; i < worldLevelInfoList.Count; i++) {
            var worldLevelInfo = worldLevelInfoList[i];
            if (worldLevelInfo.world == worldLevel.world) {
                // Reverses GetWorldLevel: a world starting at level 6 with sub-level 3 gives 6 + 3
                // - 1 = 8. A world not in the list gives -1.
                return worldLevelInfo.startLevel + worldLevel.subLevel - 1;
            }
        }
        return -1;
    }

    public static LevelInfo LoadLevelInfo(int level) {
        // Reads a per-language file, such as LevelInfo, then the current language folder, then
        // LevelInfo_3 for level 3; the level field is then set from the argument, not from the
        // file.
        var path = string.Format("{0}/{1}/{2}{3}", LevelInfoDirectoryInResources, LocalizationManager.currentLanguage, PrefixLevelInfo, level.ToString());
        var levelInfo = DataSerializer.DeserializeXmlInResources<LevelInfo>(path);
        if (levelInfo != null) {
            levelInfo.level = level;
        }

        return levelInfo;
    }

    public static WorldLevelInfo GetWorldLevelInfo(int world) {
        for (int i = 0; i < worldLevelInfoList.Count; i++) {
            if (worldLevelInfoList[i].world == world) {
                return worldLevelInfoList[i];
            }
        }
        return null;
    }

    public static LevelResultBenchmark GetLevelResultBenchmark(int level) {
        // Returns null when the benchmark list failed to load or has no entry for the level;
        // otherwise the first matching entry is returned.
        if (levelResultBenchmarkList != null) {
            for (int i = 0; i < levelResultBenchmarkList.Count; i++) {
                if (levelResultBenchmarkList[i].level == level) {
                    return levelResultBenchmarkList[i];
                }
            }
        }
        return null;
    }

    public static List<LevelPassInfo> GetLevelPassInfoList() {
        return levelPassInfoList;
    }

    public static LevelPassInfo GetLevelPassInfo(int world) {
        // Returns the first pass whose world matches, or null if there is none.
        for (int i = 0; i < levelPassInfoList.Count; i++) {
            if (levelPassInfoList[i].world == world) {
                return levelPassInfoList[i];
            }
        }
        return null;
    }

    public static LevelPassInfo GetLevelPassInfo(string productId) {
        // Looks up a pass by store product id; the first match wins and no match gives null.
        for (int i = 0; i < levelPassInfoList.Count; i++) {
            if (levelPassInfoList[i].productId == productId) {
                return levelPassInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A level is playable when its world has no pass, when its sub-level is within the free
    /// playableLevelCount (with a count of 3, sub-levels 1 to 3 are free), or when the saved game
    /// data holds the pass's productId.
    /// </summary>
    public static bool IsEligibleToPlayLevel(WorldLevel worldLevel) {
        var levelPassInfo = GetLevelPassInfo(worldLevel.world);
        if (levelPassInfo == null) {
            // not subject to level pass
            return true;
        }

        if (worldLevel.subLevel <= levelPassInfo.playableLevelCount) {
            return true;
        }

        if (GameDataManager.gameData.HasLevelPass(levelPassInfo.productId)) {
            return true;
        }
        
        return false;
    }

    public static void PromptForLevelPassPurchase(int world, Action purchaseSucceededActionHandler) {
        var levelPassInfo = GetLevelPassInfo(world);
        PromptForLevelPassPurchase(levelPassInfo, purchaseSucceededActionHandler);
    }
    
    public static void PromptForLevelPassPurchase(string productId, Action purchaseSucceededActionHandler) {
        var levelPassInfo = GetLevelPassInfo(productId);
        PromptForLevelPassPurchase(levelPassInfo, purchaseSucceededActionHandler);
    }


    public static void PromptForLevelPassPurchase(LevelPassInfo levelPassInfo, Action purchaseSucceededActionHandler) {
        // Does nothing for a null pass, so the world and productId overloads quietly skip values
        // that have no pass.
        if (levelPassInfo == null) {
            return;
        }

        MessageBox.instance.Show(MessageLevelPassPurchasePrompt, MessageBoxButtons.OKCancel, (result) => {
            if (result == MessageBoxResult.OK) {
                // Only on OK: the purchase panel's canvas is sorted one above the message box so
                // it draws on top, and the success handler is passed on to the panel.
                LevelPassPurchasePanelController.instance.attachedCanvasSortOrder = MessageBox.instance.attachedCanvasSortOrder + 1;
                LevelPassPurchasePanelController.instance.Show(levelPassInfo, purchaseSucceededActionHandler);
            }
        });
    }

    public static Sprite LoadLevelPassProductBannerImage(LevelPassInfo levelPassInfo) {
        // The banner file name comes from the pass data, not from its product id.
        var path = string.Format("{0}/{1}", LevelPassProductBannerDirectoryInResources, levelPassInfo.productBannerImage);
        return Resources.Load<Sprite>(path);
    }
}
