/*
 * Gadget that fires its laser on button down if it is not cooling down, has ammo and is not
 * already on. Each use costs one ammo. Update turns the laser off activationDuration seconds after
 * activation and starts the cooldown. For example, activated at t=10 with a duration of 3, it
 * stops on the first frame after t=13.
 */
using UnityEngine;

public class RobotMegaLaser : RobotGadget
{
    public LaserWeapon laserWeapon;
    public float activationDuration = 3;

    protected override void Update()
    {
        base.Update();

        // Turns the laser off once its time is up, and its cooldown begins.
        if (laserWeapon.isActivated &&
            Time.time > laserWeapon.lastActivationTime + activationDuration)
        {
            laserWeapon.Deactivate();
            stats.StartCooldown();
        }
    }

    #region Overrides
    public override void OnActionButtonDown()
    {
        if (stats.isCoolingdown)
            return;
        
        if (stats.currentAmmo <= 0)
            return;

        if (laserWeapon.isActivated == true)
        {
            return;
        }

        laserWeapon.Activate();
        stats.currentAmmo--;
    }

    public override void OnActionButtonPressed()
    {
    }

    public override void OnActionButtonUp()
    {
    }

    public override void Cancel()
    {
    }
    #endregion
}
