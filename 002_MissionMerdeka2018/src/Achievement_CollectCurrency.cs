/// <summary>
/// Progress is the lifetime collectedCurrencyTotal from game statistics, rechecked on each currency
/// update message. The listener is added per scene only while the achievement is incomplete, and
/// the achievement is always revealed.
/// </summary>
public class Achievement_CollectCurrency : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("CurrencyUpdated", OnCurrencyUpdated);
        }
    }

    void OnCurrencyUpdated()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.collectedCurrencyTotal;
    }
}
