/*
 * A GameManager for ranked mission levels. The lifecycle overrides run the base behaviour first
 * and then send a matching analytics event for the current level. The revival cost follows the
 * ranked mission level, and ProceedToNextLevel loads the scene of the next ranked level.
 * CalculateLevelResult loads the mission info into a field, then derives the score and the pass
 * flag from the mission type. The pass check reads that field, so CalculateLevelResult must run
 * before it.
 */
using UnityEngine;

public class RankedMissionModeGameManager : GameManager
{
    public int currentEnemyKilled { get { return enemyKillCount; } }
    /// <summary>
    /// The cost is looked up in revivalCostUpgradeInfo at the current ranked level rather than at a
    /// fixed value.
    /// </summary>
    public override int currentRevivalCost
    {
        get
        {
            int difficultyLevel = RankedMissionInfoManager.GetCurrentLevel();
            return revivalCostUpgradeInfo.GetCostForLevel(difficultyLevel);
        }
    }

    private RankedMissionInfo missionInfo;

    public override void StartGame()
    {
        base.StartGame();
        CustomAnalyticsManager.SendLevelStartedEvent(LevelInfoManager.GetCurrentLevel());
    }

    public override void WinGame(bool showGameWinView = true)
    {
        base.WinGame(showGameWinView);
        CustomAnalyticsManager.SendLevelCompletedEvent(LevelInfoManager.GetCurrentLevel(), levelClearTime, revivalCount);
    }

    public override void GameOver()
    {
        base.GameOver();
        CustomAnalyticsManager.SendLevelFailedEvent(LevelInfoManager.GetCurrentLevel(), levelPlayTime, revivalCount);
    }

    public override void RevivePlayersAndContinueGame()
    {
        base.RevivePlayersAndContinueGame();
        CustomAnalyticsManager.SendLevelReviveEvent(LevelInfoManager.GetCurrentLevel());
    }

    public override void ProceedToNextLevel()
    {
        // For example, from level 4 the new level is 5. Its scene index comes from
        // RankedMissionInfoManager and is turned into a name through
        // ProjectConstants.Scenes.AllScenes.
        int currentLevel = RankedMissionInfoManager.GetCurrentLevel(); //The current level
        int newLevel = currentLevel + 1; //The new level
        int sceneIndex = RankedMissionInfoManager.GetLevelSceneIndex(newLevel);
        string sceneName = ProjectConstants.Scenes.AllScenes[sceneIndex];
        this.ProceedToScene(sceneName, true);
    }

    /// <summary>
    /// Calculates the level result to be carried over to Award Room
    /// </summary>
    public RankedMissionResult CalculateLevelResult()
    {
        // The result is stored in the field because CalculateResult and
        // CalculateResultsBasedOnType read missionInfo, not a parameter.
        missionInfo = RankedMissionInfoManager.GetMissionInfo();

        // This is for testing purposes on Editor only
	    if (missionInfo == null) 
	    {
	    	missionInfo = Singleton<RankedMissionMissionManager>.instance.missionInfo;
	    }

        // Only score and isCompleted are filled; the other fields keep their defaults.
        RankedMissionResult result = new RankedMissionResult()
        {
            score = CalculateScoreBasedOnType(missionInfo.missionType),
            isCompleted = CalculateResult(missionInfo.missionType),
        };

        return result;
    }

    /// <summary>
    /// Returns false when missionInfo has not been set; otherwise it returns the type-specific
    /// check.
    /// </summary>
    public bool CalculateResult(RankedMissionType missionType)
    {
        bool result = false;
        if (missionInfo != null)
        {
            result = CalculateResultsBasedOnType(missionType);
            return result;
        }

        return result;
    }

    /// <summary>
    /// TimeAttack passes if the rounded clear time is within the requirement; for example, 89.6
    /// rounds to 90, and a requirement of 90 passes. Cron and enemy counts must reach the
    /// requirement. DeathCount needs strictly fewer revivals: with requirement 3, 2 revivals pass
    /// and 3 fail. Any other type returns false.
    /// </summary>
    public bool CalculateResultsBasedOnType(RankedMissionType type)
    {
        if (type == RankedMissionType.TimeAttack)
        {
            return Mathf.RoundToInt(levelClearTime) <= missionInfo.clearRequirement;
        }
        else if (type == RankedMissionType.CronCount)
        {
            return (int)collectedCronCount >= missionInfo.clearRequirement;
        }
        else if(type == RankedMissionType.EnemyCount)
        {
            return enemyKillCount >= missionInfo.clearRequirement;
        }
        else if (type == RankedMissionType.DeathCount)
        {
            return revivalCount < missionInfo.clearRequirement;
        }

        return false;
    }

    /// <summary>
    /// Returns the raw measure that the matching check compares, with clear time rounded to whole
    /// seconds. Any other type scores 0.
    /// </summary>
    public int CalculateScoreBasedOnType(RankedMissionType type)
    {
        int score = 0;
        if (type == RankedMissionType.TimeAttack)
        {
            score = Mathf.RoundToInt(levelClearTime);
        }
        else if (type == RankedMissionType.CronCount)
        {
            score = (int)collectedCronCount;
        }
        else if (type == RankedMissionType.EnemyCount)
        {
            score = enemyKillCount;
        }
        else if (type == RankedMissionType.DeathCount)
        {
            score = revivalCount;
        }

        return score;
    }
}
