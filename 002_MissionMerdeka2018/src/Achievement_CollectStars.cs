/// <summary>
/// Progress is the star total across completed levels, rechecked on each level-completed message.
/// The listener is added per scene only while the achievement is incomplete, and the achievement is
/// always revealed.
/// </summary>
public class Achievement_CollectStars : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("LevelCompleted", OnLevelCompleted);
        }
    }

    void OnLevelCompleted()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.GetCompletedGameLevelStarsTotal();
    }
}
