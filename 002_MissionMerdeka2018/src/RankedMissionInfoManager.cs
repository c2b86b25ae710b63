using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the ranked missions and maps them to scenes. Ranks hold MissionsPerRank levels each;
/// overall level n = (rank - 1) * MissionsPerRank + level is the scene Rank_&lt;rank&gt;_Mission_&lt;level&gt;.
/// </summary>
public static class RankedMissionInfoManager
{
    private const int MissionsPerRank = 10;

    private const string RankedMissionDataDirectoryInResources = "RankedMission/Data";

    public static bool unlockAllRanks;

    private static int selectedRank;
    private static int selectedLevel;

    private static List<RankedMissionsByRanking> missionsByRanking;
    private static string loadedLanguage;

    /// <summary>
    /// Reads Rank 1, 2, ... until a rank has no mission file; within a rank, missions 1, 2, ...
    /// until one is missing. Reloaded when the language changes.
    /// </summary>
    private static List<RankedMissionsByRanking> GetAllMissionsByRanking()
    {
        string language = LocalizationManager.currentLanguage;

        if (missionsByRanking != null && loadedLanguage == language)
        {
            return missionsByRanking;
        }

        missionsByRanking = new List<RankedMissionsByRanking>();
        loadedLanguage = language;

        for (int rank = 1; ; rank++)
        {
            RankedMissionsByRanking ranking = new RankedMissionsByRanking(rank);

            for (int level = 1; level <= MissionsPerRank; level++)
            {
                string path = string.Format("{0}/{1}/Rank {2}/Rank_{2}_Mission_{3}", RankedMissionDataDirectoryInResources, language, rank, level);
                RankedMissionInfo info = DataSerializer.DeserializeXmlInResources<RankedMissionInfo>(path);

                if (info == null)
                {
                    break;
                }

                ranking.missions.Add(info);
            }

            if (ranking.missions.Count == 0)
            {
                break;
            }

            missionsByRanking.Add(ranking);
        }

        if (missionsByRanking.Count == 0)
        {
            Debug.LogError("Failed to load ranked mission data in Resources/" + RankedMissionDataDirectoryInResources);
        }

        return missionsByRanking;
    }

    /// <summary>
    /// Build index of the scene just before Rank_1_Mission_1, so that level 1 is that scene.
    /// </summary>
    private static int LevelSceneIndexOffset
    {
        get { return System.Array.IndexOf(ProjectConstants.Scenes.AllScenes, ProjectConstants.Scenes.RANK_1_MISSION_1) - 1; }
    }

    public static int GetLevelSceneIndex(int level)
    {
        return level + LevelSceneIndexOffset;
    }

    public static string GetLevelSceneName(int level)
    {
        return ProjectConstants.Scenes.AllScenes[GetLevelSceneIndex(level)];
    }

    /// <summary>
    /// The overall ranked level of the active scene; zero or less outside a level scene.
    /// </summary>
    public static int GetCurrentLevel()
    {
        int sceneIndex = System.Array.IndexOf(ProjectConstants.Scenes.AllScenes, SceneManager.GetActiveScene().name);
        return sceneIndex - LevelSceneIndexOffset;
    }

    public static bool IsLevelEnabledInBuild(int level)
    {
        int sceneIndex = GetLevelSceneIndex(level);

        if (sceneIndex < 0 || sceneIndex >= ProjectConstants.Scenes.AllScenes.Length)
        {
            return false;
        }

        string sceneName = ProjectConstants.Scenes.AllScenes[sceneIndex];
        return System.Array.IndexOf(ProjectConstants.Scenes.AllEnabledScenes, sceneName) >= 0;
    }

    /// <summary>
    /// Remembers the rank and level chosen in the menu, for the scene about to load.
    /// </summary>
    public static void SetLevelInfo(int rank, int level)
    {
        selectedRank = rank;
        selectedLevel = level;
    }

    /// <summary>
    /// The mission of the active ranked scene, or else of the rank and level last set; null when
    /// neither names a mission.
    /// </summary>
    public static RankedMissionInfo GetMissionInfo()
    {
        int currentLevel = GetCurrentLevel();

        if (currentLevel >= 1)
        {
            return GetMissionInfo((currentLevel - 1) / MissionsPerRank + 1, (currentLevel - 1) % MissionsPerRank + 1);
        }

        return GetMissionInfo(selectedRank, selectedLevel);
    }

    public static RankedMissionInfo GetMissionInfo(int rank, int level)
    {
        RankedMissionsByRanking ranking = GetMissionsByRanking(rank);

        if (ranking == null || level < 1 || level > ranking.missions.Count)
        {
            return null;
        }

        return ranking.missions[level - 1];
    }

    public static RankedMissionsByRanking GetMissionsByRanking(int rank)
    {
        List<RankedMissionsByRanking> all = GetAllMissionsByRanking();

        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].missionRank == rank)
            {
                return all[i];
            }
        }

        return null;
    }

    public static RankedMissionLevelInfo GetWorldLevelInfo()
    {
        RankedMissionLevelInfo levelInfo = new RankedMissionLevelInfo();
        levelInfo.highestRankAchieved = GetHighestRankAchieved();
        levelInfo.missionsByRanking = GetAllMissionsByRanking();
        return levelInfo;
    }

    /// <summary>
    /// From the save game; every loaded rank counts as reached while unlockAllRanks is set.
    /// </summary>
    public static int GetHighestRankAchieved()
    {
        int highestRank = GameDataManager.gameData.RankedMissionRankingRecord.highestRankAchieved;

        if (unlockAllRanks)
        {
            highestRank = Mathf.Max(highestRank, GetAllMissionsByRanking().Count);
        }

        return highestRank;
    }

    /// <summary>
    /// Raises the saved highest rank; a lower rank leaves it as it is.
    /// </summary>
    public static void SetHighestRankAchieved(int rank)
    {
        RankedMissionRankingRecord record = GameDataManager.gameData.RankedMissionRankingRecord;

        if (rank > record.highestRankAchieved)
        {
            record.highestRankAchieved = rank;
        }
    }
}
