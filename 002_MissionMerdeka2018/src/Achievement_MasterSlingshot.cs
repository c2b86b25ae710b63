/// <summary>
/// Progress is the number of enemies destroyed with the slingshot, rechecked on each such message.
/// The achievement is revealed once CharacterId.Alicia has debuted.
/// </summary>
public class Achievement_MasterSlingshot : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("DestroyEnemyWithSlingshot", OnDestroyEnemyWithSlingshot);
        }
    }

    void OnDestroyEnemyWithSlingshot()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsCharacterDebuted(CharacterId.Alicia);
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.destroyedEnemyCount_Slingshot;
    }
}
