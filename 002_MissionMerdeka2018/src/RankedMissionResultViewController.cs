/*
 * Does all its work when the view activates. It takes the level result from the ranked game
 * manager and adds the mission type, rank, level and time. It then writes the mission record, pays
 * first-clear rewards and collected currency, saves, and fills the texts. Continue and Quit both
 * hand control back to the game manager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of a ranked mission: records the play, pays the collected currency and, on the
/// first clear, the mission's rewards, then offers replay, next mission or quit.
/// </summary>
public class RankedMissionResultViewController : UIViewController
{
    public Text textMissionTitle;
    public Text textScore;
    public Text textResult;
    public Text textCollectedCronCount;
    public Text textRewards;

    public string completedText = "MISSION COMPLETE";
    public string failedText = "MISSION FAILED";

    private RankedMissionResult result;
    private RankedMissionInfo missionInfo;

    protected override void ActivateView()
    {
        base.ActivateView();

        // The cast throws InvalidCastException if the running game manager is not the ranked mode
        // one.
        RankedMissionModeGameManager gameManager = (RankedMissionModeGameManager)Singleton<GameManager>.instance;

        result = gameManager.CalculateLevelResult();

        // When neither the active scene nor the menu selection names a mission, the mission
        // manager's info is used.
        missionInfo = RankedMissionInfoManager.GetMissionInfo();
        if (missionInfo == null)
        {
            missionInfo = Singleton<RankedMissionMissionManager>.instance.missionInfo;
        }

        // Overall level n is rank (n - 1) / 10 + 1, level (n - 1) % 10 + 1.
        int overallLevel = RankedMissionInfoManager.GetCurrentLevel();
        result.missionType = missionInfo.missionType;
        // Example: overall level 23 gives rank 22 / 10 + 1 = 3 and level 22 % 10 + 1 = 3; outside
        // a level scene both are 0.
        result.rank = overallLevel >= 1 ? (overallLevel - 1) / 10 + 1 : 0;
        result.level = overallLevel >= 1 ? (overallLevel - 1) % 10 + 1 : 0;
        result.timeUsed = gameManager.levelClearTime;

        GameData gameData = GameDataManager.gameData;

        // The previous record is read before the new one is written; read afterwards, this run's
        // completion would hide that it is the first clear.
        RankedMissionRecord previousRecord = gameData.GetRankedMissionRecord(missionInfo.id);
        bool isFirstClear = result.isCompleted && (previousRecord == null || !previousRecord.isCompleted);

        gameData.SetRankedMissionRecord(missionInfo.id, result.rank, result.level, result.isCompleted, result.score);

        string rewardsText = string.Empty;
        if (isFirstClear && missionInfo.rewards != null)
        {
            for (int i = 0; i < missionInfo.rewards.Count; i++)
            {
                RewardManager.GiveReward(missionInfo.rewards[i]);
                rewardsText += (i > 0 ? "\n" : string.Empty) + RewardManager.GetRewardName(missionInfo.rewards[i]);
            }
        }

        // Only a completed run may raise the highest rank.
        if (result.isCompleted)
        {
            gameData.SetHighestRankAchieved(result.rank);
        }

        // Collected currency is paid even on failure, cut to a whole number by the cast.
        int collectedCronCount = (int)gameManager.collectedCronCount;
        gameData.AddCurrency(collectedCronCount);

        // One save covers the record, rewards, rank and currency, before the texts are set.
        GameDataManager.Save();

        // Setup content
        textMissionTitle.text = missionInfo.missionTitle;
        // A time attack score is a time, so it is shown in the timer format.
        textScore.text = result.missionType == RankedMissionType.TimeAttack
            ? UIUtility.GetTimerString(result.score)
            : result.score.ToString();
        textResult.text = result.isCompleted ? completedText : failedText;
        textCollectedCronCount.text = collectedCronCount.ToString();
        textRewards.text = rewardsText;
    }

    public void Replay()
    {
        Singleton<GameManager>.instance.Replay(true);
    }

    /// <summary>
    /// Goes on to the next mission of the same rank when there is one, else back to the menu.
    /// </summary>
    public void Continue()
    {
        // Example: after rank 2 level 10 there is no rank 2 level 11, so this quits even when rank
        // 3 exists; a null result also quits.
        if (result != null && RankedMissionInfoManager.GetMissionInfo(result.rank, result.level + 1) != null)
        {
            Singleton<GameManager>.instance.ProceedToNextLevel();
        }
        else
        {
            Singleton<GameManager>.instance.Quit(true);
        }
    }

    public void Quit()
    {
        Singleton<GameManager>.instance.Quit(true);
    }
}
