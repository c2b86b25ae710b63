/*
 * Lock-on missile gadget. Holding the button gathers targets from the detector, and release fires
 * one tracking missile per locked target. Disabling or cancelling drops every lock. The number of
 * locks is capped by remaining ammo and by missile slots, and lock i is shown through lock-on
 * controller i.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotMissileLauncher : RobotGadget
{
    public PlayerWeaponTargetDetector targetDetector;
    public TrackingProjectileWeapon[] missileWeapons;
    public LockOnController[] lockOnControllers;

    /// <summary>
    /// With 2 ammo and 4 missile weapons, 2 locks are allowed.
    /// </summary>
    int maxLockOnTargetCount
    {
        get
        {
            return Mathf.Min(stats.currentAmmo, missileWeapons.Length);
        }
    }

    List<Transform> lockedOnTargets = new List<Transform>();

    protected virtual void OnDisable()
    {
        CancelLockOn();
    }

    void UpdateLockOn()
    {
        Transform target = null;
        for (int i = 0; i < lockOnControllers.Length; i++)
        {
            // Controllers beyond the number of locks get a null target, which clears their
            // display.
            if (lockedOnTargets.Count > 0 && i < lockedOnTargets.Count)
            {
                target = lockedOnTargets[i];
            }
            else
            {
                target = null;
            }
            
            lockOnControllers[i].SetTarget(target);
        }
    }

    void CancelLockOn()
    {
        lockedOnTargets.Clear();
        for (int i = 0; i < lockOnControllers.Length; i++)
        {
            if (lockOnControllers[i] != null)
                lockOnControllers[i].SetTarget(null);
        }
    }

    #region Overrides
    public override void OnActionButtonDown()
    {
    }

    public override void OnActionButtonPressed()
    {
        for (int i = 0; i < lockedOnTargets.Count; i++)
        {
            // Removing at i and stepping i back rechecks the element that shifted into that slot,
            // so no destroyed or inactive target is skipped.
            if (lockedOnTargets[i] == null || !(lockedOnTargets[i].gameObject.activeSelf))
            {
                lockedOnTargets.RemoveAt(i);
                i--;
            }
        }

        if (lockedOnTargets.Count < maxLockOnTargetCount)
        {
            // Detected targets are added in detector order, skipping ones already locked, until
            // the cap is reached.
            targetDetector.FindNearestTarget();
            for (int i = 0; i < targetDetector.detectedTargets.Count; i++)
            {
                Transform detectedTarget = targetDetector.detectedTargets[i];

                if (!lockedOnTargets.Contains(detectedTarget))
                {
                    lockedOnTargets.Add(detectedTarget);
                }

                if (lockedOnTargets.Count >= maxLockOnTargetCount)
                    break;
            }
        }

        UpdateLockOn();
    }

    public override void OnActionButtonUp()
    {
        for (int i = 0; i < lockedOnTargets.Count; i++)
        {
            // Pruned again, because a locked target may have died or been disabled since the last
            // held frame.
            if (lockedOnTargets[i] == null || !(lockedOnTargets[i].gameObject.activeSelf))
            {
                lockedOnTargets.RemoveAt(i);
                i--;
            }
        }

        if (lockedOnTargets.Count > 0)
        {
            for (int i = 0; i < lockedOnTargets.Count; i++)
            {
                Transform lockedOnTarget = lockedOnTargets[i];

                if (i >= missileWeapons.Length)
                    break;
                
                // Missile i fires at lock i. A lock beyond the missile array is not fired.
                missileWeapons[i].target = lockedOnTarget;
                missileWeapons[i].Fire();
                // One ammo per missile; the setter also restarts the reload delay.
                stats.currentAmmo--;
            }

            CancelLockOn();
        }
    }

    public override void Cancel()
    {
        CancelLockOn();
    }
    #endregion
}
