/*
 * A dash gadget that, each time its ObjectBreaker reports a broken object, counts a destroyed wall
 * in the save statistics and broadcasts BreakWallWithArmorCharge.
 */
using UnityEngine;

public class DashGearGadget : DashGadget
{
    public ObjectBreaker objectBreaker;

    private void Start()
    {
        objectBreaker.BreakObjectEvent += OnBreakObject;    
    }

    void OnDestroy()
    {
        if(objectBreaker != null)
        {
            objectBreaker.BreakObjectEvent -= OnBreakObject;
        }
    }
    
    private void OnBreakObject(Collider otherCollider)
    {
        GameDataManager.gameData.gameStatistics.destroyedWallCount_ArmorCharge++;
        
        Messenger.Broadcast("BreakWallWithArmorCharge");
    }
}
