/// <summary>
/// Progress is the number of completed ranked missions, rechecked whenever a new ranked mission
/// record is added. The listener is added per scene only while the achievement is incomplete, and
/// the achievement is always revealed.
/// </summary>
public class Achievement_CompleteRank : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("NewRankMissionRecordAdded", OnNewMissionCompleted);
        }
    }

    void OnNewMissionCompleted()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.GetCompletedRankedMissionCount();
    }
}
