/// <summary>
/// Progress is the number of enemies destroyed with the combat suit, rechecked on each such message
/// while the achievement is incomplete. It derives from AchievementObject, so no gadget id filters
/// or reveals it.
/// </summary>
public class Achievement_MasterCombatSuit : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("DestroyEnemyWithCombatSuit", OnDestroyEnemyWithCombatSuit);
        }
    }

    void OnDestroyEnemyWithCombatSuit()
    {
        OnProgressUpdated();
    }

    /// <summary>
    /// Revealed once CharacterId.Lanbetec has debuted, not when a gadget is unlocked.
    /// </summary>
    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsCharacterDebuted(CharacterId.Lanbetec);
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.destroyedEnemyCount_CombatSuit;
    }
}
