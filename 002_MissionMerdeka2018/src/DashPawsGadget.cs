/*
 * Counts each dash in the save statistics before the base UseGadget broadcast.
 */
using UnityEngine;

public class DashPawsGadget : DashGadget
{
    protected override void OnDashStarted()
    {
        //Update game statistics
        GameDataManager.gameData.gameStatistics.usageCount_PawSprint++;
        
        base.OnDashStarted();
    }
}
