/// <summary>
/// Progress is the number of enemies stunned with the paw strike, whose message is handled by
/// OnStunEnemyWithComotScratch. The achievement is revealed once CharacterId.Comot has debuted.
/// </summary>
public class Achievement_MasterPawStrike : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("StunEnemyWithPawStrike", OnStunEnemyWithComotScratch);
        }
    }

    void OnStunEnemyWithComotScratch()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsCharacterDebuted(CharacterId.Comot);
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.stunnedEnemyCount_PawStrike;
    }
}
