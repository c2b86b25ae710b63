/// <summary>
/// Progress is the number of completed levels, rechecked whenever a new level record is added. The
/// listener is added per scene only while the achievement is incomplete, and the achievement is
/// always revealed.
/// </summary>
public class Achievement_CompleteLevel : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("NewLevelRecordAdded", OnNewLevelCompleted);
        }
    }

    void OnNewLevelCompleted()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.GetCompletedLevelCount();
    }
}
