/// <summary>
/// Progress is the number of enemies destroyed with the Bakar punch, rechecked on each such
/// message. It derives directly from AchievementObject and is revealed once CharacterId.Bakar has
/// debuted.
/// </summary>
public class Achievement_MasterBakarPunch : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("DestroyEnemyWithBakarPunch", OnDestroyEnemyWithBakarPunch);
        }
    }

    void OnDestroyEnemyWithBakarPunch()
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsCharacterDebuted(CharacterId.Bakar);
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.destroyedEnemyCount_BakarPunch;
    }
}
