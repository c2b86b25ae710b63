/// <summary>
/// Progress is the number of blocks made with the plasma shield, rechecked on each block message.
/// Reveal comes from Achievement_Gadget.
/// </summary>
public class Achievement_MasterPlasmaShield : Achievement_Gadget
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("BlockWithPlasmaShield", OnBlockWithPlasmaShield);
        }
    }

    void OnBlockWithPlasmaShield()
    {
        OnProgressUpdated();
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.blockCount_PlasmaShield;
    }
}
