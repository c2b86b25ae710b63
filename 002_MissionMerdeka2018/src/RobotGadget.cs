/*
 * Base for robot gadgets that exposes their serialized RobotEquipmentStats and advances its reload
 * every Update. Subclasses call base first.
 */
using UnityEngine;

public abstract class RobotGadget : Gadget, IRobotEquipment
{
    [SerializeField]
    RobotEquipmentStats _stats;
    public RobotEquipmentStats stats
    {
        get { return _stats; }
        set { _stats = value; }
    }

    protected virtual void Update()
    {
        stats.UpdateStats();
    }
}
