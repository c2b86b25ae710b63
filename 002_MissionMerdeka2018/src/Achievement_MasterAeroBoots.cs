/// <summary>
/// Progress is the AeroBoots usage count. The shared use-gadget message is filtered to this
/// tracker's gadgetId, so uses of other gadgets do not trigger a completion check.
/// </summary>
public class Achievement_MasterAeroBoots : Achievement_Gadget
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener<GadgetId>("UseGadget", OnUseGadget);
        }
    }

    void OnUseGadget(GadgetId gadgetId)
    {
        if (gadgetId != this.gadgetId)
        {
            return;
        }

        OnProgressUpdated();
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.usageCount_AeroBoots;
    }
}
