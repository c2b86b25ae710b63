/// <summary>
/// Progress is 0 or 1, depending on whether the player has ever been revived, divided by
/// data.targetProgress and clamped. It is rechecked on each revive message, and the achievement is
/// always revealed.
/// </summary>
public class Achievement_PlayerRevival : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("PlayerRevived", OnPlayerRevived);
        }
    }

    void OnPlayerRevived()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        if (GameDataManager.gameData.gameStatistics.playerRevivalCount > 0)
        {
            return 1f;
        }

        return 0f;
    }
}
