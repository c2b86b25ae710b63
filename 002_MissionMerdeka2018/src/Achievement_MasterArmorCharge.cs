/// <summary>
/// Progress is the number of walls destroyed with the armor charge, rechecked on its own wall-break
/// message rather than the shared gadget message. Reveal comes from Achievement_Gadget.
/// </summary>
public class Achievement_MasterArmorCharge : Achievement_Gadget
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener("BreakWallWithArmorCharge", OnBreakWallWithArmorCharge);
        }
    }

    void OnBreakWallWithArmorCharge()
    {
        OnProgressUpdated();
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.destroyedWallCount_ArmorCharge;
    }
}
