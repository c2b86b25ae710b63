/*
 * Detector variant that accepts only targets with an IHookable component currently reporting
 * isHookable.
 */
using UnityEngine;

public class HookableTargetDetector : PlayerTargetDetector
{
    public override bool IsValidTarget(Transform target)
    {
        IHookable hookable = target.GetComponent<IHookable>();

        if (hookable == null || !hookable.isHookable)
        {
            return false;
        }

        return true;
    }
}
