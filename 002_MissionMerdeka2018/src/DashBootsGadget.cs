/*
 * Counts each dash in the save statistics under the boots variant matching gadgetId, then runs the
 * base UseGadget broadcast; any other id counts nothing.
 */
using UnityEngine;

public class DashBootsGadget : DashGadget
{
    protected override void OnDashStarted()
    {
        UpdateStatistics();
        base.OnDashStarted();
    }
    
    private void UpdateStatistics()
    {
        if(gadgetId == GadgetId.DashBoots)
        {
            GameDataManager.gameData.gameStatistics.usageCount_AeroBoots++;
        }
        else if(gadgetId == GadgetId.DashBootsTypeII)
        {
            GameDataManager.gameData.gameStatistics.usageCount_AeroBootsII++;
        }
    }
}
