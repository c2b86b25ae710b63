/*
 * Base for robot primary weapons. It exposes serialized RobotEquipmentStats and advances their
 * ammo reload after each PlayerWeapon update.
 */
using UnityEngine;

public abstract class RobotWeapon : PlayerWeapon, IRobotEquipment
{
    [SerializeField]
    RobotEquipmentStats _stats;
    public RobotEquipmentStats stats
    {
        get { return _stats; }
        set { _stats = value; }
    }

    protected override void Update()
    {
        base.Update();
        stats.UpdateStats();
    }
}
