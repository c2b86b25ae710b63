/// <summary>
/// Progress is the accumulated usage time of Camofur rather than a count, so targetProgress is in
/// that unit. Completion is checked only when a use-gadget message arrives for this gadgetId.
/// </summary>
public class Achievement_MasterCamofur : Achievement_Gadget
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
        return GameDataManager.gameData.gameStatistics.usageTime_Camofur;
    }
}
