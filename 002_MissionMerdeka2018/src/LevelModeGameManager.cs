/*
 * Extends GameManager for numbered levels. It reports start, win, failure and revival to analytics
 * after the base logic runs, and it prices revivals by sub-level. It also turns a finished run
 * into stars, score and a currency reward. Stars come from an optional CustomLevelStarsCalculator
 * or else from the collected share of cron block value and the revival count. The score adds a
 * time bonus measured against the level's benchmark, and the reward pays only for star tiers not
 * reached before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelModeGameManager : GameManager
{
    /// <summary>
    /// No revivals and at least 90% of the cron block value give 3 stars, at least 50% gives 2, and
    /// anything less gives 1.
    /// </summary>
    private const float MinCronBlockCollectionPercentForStar3 = 0.9f;
    private const float MinCronBlockCollectionPercentForStar2 = 0.5f;


    /// <summary>
    /// The tiers add up: first reaching 3 stars pays 300 + 200 + 100 = 600, while improving from 2
    /// to 3 stars pays only 300.
    /// </summary>
    private const int RewardForStars3 = 300;
    private const int RewardForStars2 = 200;
    private const int RewardForStars1 = 100;


    /// <summary>
    /// When assigned, its result replaces the cron-based star rule entirely.
    /// </summary>
    public CustomLevelStarsCalculator customLevelStarsCalculator;

    // Score
    public int timeScorePerSecond = 100;
    public int timeOutPenaltyPerSecond = 200;
    

    // Override properties
    public override int currentRevivalCost
    {
        get
        {
            // The cost depends on the world-relative subLevel, not on the global level number.
            int currentLevel = LevelInfoManager.GetCurrentWorldLevel().subLevel;
            return revivalCostUpgradeInfo.GetCostForLevel(currentLevel);
        }
    }


    public override void StartGame()
    {
        base.StartGame();
        
        CustomAnalyticsManager.SendLevelStartedEvent(LevelInfoManager.GetCurrentLevel());
    }

    public override void WinGame(bool showGameWinView = true)
    {
        base.WinGame(showGameWinView);

        // Runs after base.WinGame, so levelClearTime is already stamped.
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


    // Methods
    public LevelResult CalculateLevelResult()
    {
        var levelResult = new LevelResult()
        {
            stars = CalculateStars(),
            score = CalculateScore()
        };

        return levelResult;
    }

    public virtual int CalculateStars ()
    {
        // NOTE : To calculate stars and scores, you should know total cron blocks of the level,
        // total collected cron blocks, revival count and level clear time, which are all the factors
        // to determine level results and scores.
        if (customLevelStarsCalculator != null)
            return customLevelStarsCalculator.CalculateStars();
        else
        {
            int stars = 1;

            // A level with no registered cron block value skips the division and gets 1 star.
            if (totalCronBlockValue > 0)
            {
                // Example: 45 of 50 is 0.9, which gives 3 stars with no revivals but 2 stars after
                // one revival.
                float collectionPercentage = (float)collectedCronBlockValue / totalCronBlockValue;

                if (revivalCount == 0 
                    && collectionPercentage >= MinCronBlockCollectionPercentForStar3)
                {
                    stars = 3;
                }
                else if (collectionPercentage >= MinCronBlockCollectionPercentForStar2)
                {
                    stars = 2;
                }
                else
                {
                    stars = 1;
                }
            }

            return stars;
        }
    }

    public override int CalculateScore()
    {
        int score = base.CalculateScore();

        // Increase score based on time (the faster the player clears the level, the higher the corresponding score is)
        int currentLevel = LevelInfoManager.GetCurrentLevel();
        LevelResultBenchmark levelResultBenchmark = LevelInfoManager.GetLevelResultBenchmark(currentLevel);

        // A level without a benchmark adds no time score.
        if (levelResultBenchmark != null)
        {
            float benchmarkClearTime = levelResultBenchmark.clearTime;
            // Example: a 60 s benchmark at 100 per second is worth 6000; clearing in 70 s
            // subtracts 200 × 10, leaving 4000, while any time at or under 60 s earns the full
            // 6000.
            float timeScore = benchmarkClearTime * timeScorePerSecond;

            if (levelClearTime > benchmarkClearTime)
            {
                // Time penalty if time to clear level is slower than time benchmark
                timeScore -= timeOutPenaltyPerSecond * (levelClearTime - benchmarkClearTime);
            }

            // From 90 s on, the bonus is 0 or below and is skipped, so a slow clear never loses
            // base score.
            if (timeScore > 0)
            {
                score += Mathf.RoundToInt(timeScore);
            }
        }

        return score;
    }

    
    public int CalculateReward(LevelResult result)
    {
        int currentLevel = LevelInfoManager.GetCurrentLevel();
        // No record counts as 0 previous stars, so every tier reached pays.
        LevelRecord record = GameDataManager.gameData.GetLevelRecord(currentLevel);
        int prevStars = 0;

        if (record != null)
        {
            prevStars = record.stars;
        }

        // Calculate reward based stars
        int reward = 0;

        if (result.stars >= 3 && prevStars < 3)
        {
            reward += RewardForStars3;
        }

        if (result.stars >= 2 && prevStars < 2)
        {
            reward += RewardForStars2;
        }

        if (result.stars >= 1 && prevStars < 1)
        {
            reward += RewardForStars1;
        }

        return reward;
    }
}
