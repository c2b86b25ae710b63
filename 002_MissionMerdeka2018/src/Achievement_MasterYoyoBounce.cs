/// <summary>
/// Progress is the number of enemies destroyed with the yoyo bounce, rechecked on each such
/// message. Reveal comes from Achievement_Gadget.
/// </summary>
public class Achievement_MasterYoyoBounce : Achievement_Gadget
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("DestroyedEnemyWithYoyoBounce", OnDestroyEnemyWithYoyoBounce);
        }
    }

    void OnDestroyEnemyWithYoyoBounce()
    {
        OnProgressUpdated();
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.destroyedEnemyCount_YoyoBounce;
    }
}
