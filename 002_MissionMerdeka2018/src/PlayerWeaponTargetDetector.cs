/*
 * Detector variant that accepts only targets with an IHitable component whose canHit is true.
 */
using UnityEngine;

public class PlayerWeaponTargetDetector : PlayerTargetDetector
{
    public override bool IsValidTarget(Transform target)
    {
        IHitable hitable = target.GetComponent<IHitable>();

        if (hitable == null || !hitable.canHit)
        {
            return false;
        }

        return true;
    }
}
