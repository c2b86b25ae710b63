/// <summary>
/// Progress is 0 or 1, depending on whether any upgrade has been recorded, divided by
/// data.targetProgress and clamped. It is rechecked on each new-upgrade message, and the
/// achievement is always revealed.
/// </summary>
public class Achievement_FirstUpgrade : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener<UpgradeItem>("NewUpgrade", OnNewUpgrade);
        }
    }

    void OnNewUpgrade(UpgradeItem upgradeItem)
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        if (GameDataManager.gameData.gameStatistics.upgradeCount > 0)
        {
            return 1f;
        }

        return 0f;
    }
}
