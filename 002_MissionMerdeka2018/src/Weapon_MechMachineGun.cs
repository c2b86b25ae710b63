/*
 * Mech machine gun. While the action button is held, UpdateFiring heats the weapon and keeps the
 * firing animation on. Once the button has been held longer than startFiringDelay and the firing
 * interval has passed since the last shot, it sets a flag. The shot itself is deferred to the
 * animator controller's LateUpperPartUpdateEvent, which fires once and clears the flag.
 * Overheating, releasing the button or Cancel stops firing. The firing point is taken from
 * whichever mech model the binder sets.
 */
using UnityEngine;

public class Weapon_MechMachineGun : EntityWeapon_ProjectileWeapon
{
    public EntityModelBinder modelBinder;
    public AnimatorController_CTechMech animatorController;
    public float startFiringDelay = 0.1f;

    private float buttonDownTime;
    private bool shouldFire;

    private void Start()
    {
        if (modelBinder != null)
        {
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            // Applies the model that is already selected, because EntityModelSetEvent reports only
            // later changes.
            OnEntityModelSet(modelBinder.selectedEntityModel);
        }

        // animatorController must be assigned, since it is used here without a null check.
        animatorController.LateUpperPartUpdateEvent += LateUpperPartUpdate;
    }

    private void LateUpperPartUpdate()
    {
        // At most one projectile is fired per event, however many pressed frames set the flag
        // before it.
        if (shouldFire)
        {
            FireProjectile();
            shouldFire = false;
        }
    }

    public void UpdateFiring()
    {
        isFiring = true;
        // Example: if the button goes down at t = 2.0 with the default 0.1 delay, no shot is
        // flagged until after t = 2.1, and then only while more than firingInterval has passed
        // since lastFiringTime.
        if (Time.time - buttonDownTime > startFiringDelay
            && Time.time - projectileWeapon.lastFiringTime > projectileWeapon.firingInterval)
        {
            shouldFire = true;
        }
        animatorController.MachineGun_StartFiring();
        // The weapon heats on every pressed frame, even when no shot is flagged; once it
        // overheats, firing is cancelled right away.
        HeatUp();
        if (isOverheat)
        {
            CancelFiring();
        }
    }

    private void FireProjectile()
    {
        projectileWeapon.Fire(projectileWeapon.firingPoint.forward);
    }

    private void CancelFiring()
    {
        isFiring = false;
        shouldFire = false;
        animatorController.MachineGun_EndFiring();
    }

    public override void OnActionButtonDown()
    {
        // While overheated, buttonDownTime is left unchanged, so the start delay is measured from
        // the last press made while cool.
        if (isOverheat)
        {
            return;
        }
        buttonDownTime = Time.time;
    }

    public override void OnActionButtonPressed()
    {
        if (isOverheat)
        {
            return;
        }
        UpdateFiring();
    }

    public override void OnActionButtonUp()
    {
        CancelFiring();
    }

    public override void Cancel()
    {
        CancelFiring();
    }

    private void OnEntityModelSet(EntityModel model)
    {
        if (model == null)
        {
            return;
        }
        // A model that is not a mech leaves the current firing point unchanged.
        EntityModel_CTechMech mech = model as EntityModel_CTechMech;
        if (mech == null)
        {
            return;
        }

        projectileWeapon.firingPoint = mech.machineGunFiringPoint;
    }
}
