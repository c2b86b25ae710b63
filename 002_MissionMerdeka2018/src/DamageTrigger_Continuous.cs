/*
 * Reapplies the inherited damage checks every physics step while a collider stays inside.
 */
using UnityEngine;

public class DamageTrigger_Continuous : DamageTrigger
{
    void OnTriggerStay(Collider otherCollider)
    {
        TryApplyDamage(otherCollider);
    }
}
