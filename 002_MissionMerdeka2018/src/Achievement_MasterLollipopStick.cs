/// <summary>
/// Progress is the number of enemies stunned with the lollipop stick, rechecked on each stun
/// message while the achievement is incomplete. It derives from AchievementObject, so no gadget
/// unlock affects it.
/// </summary>
public class Achievement_MasterLollipopStick : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("StunEnemyWithLollipopStick", OnStunEnemyWithLollipopStick);
        }
    }

    void OnStunEnemyWithLollipopStick()
    {
        OnProgressUpdated();
    }

    /// <summary>
    /// Revealed through the same CharacterId.Lanbetec debut as the combat suit tracker.
    /// </summary>
    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsCharacterDebuted(CharacterId.Lanbetec);
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.stunnedEnemyCount_LollipopStick;
    }
}
