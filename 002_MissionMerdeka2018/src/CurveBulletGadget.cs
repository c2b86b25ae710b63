/*
 * Fires a curve bullet and runs a slow-motion phase around it. FireProjectile spawns and aims the
 * bullet. It then calls ToggleActive(true), which marks the gadget active, flags an equipped
 * sniper weapon as shooting, lowers Time.timeScale, points the main camera at the bullet and shows
 * the sniper view. While active, Update drains energy and holds the player still. CancelGadget
 * runs when energy is gone or the owner is hurt, reverses all of this and stops the bullet
 * curving.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CurveBulletGadget : ChargeProjectileGadget
{
    public static Action OnCurveBulletStart;

    public bool isActivated { get; private set; }
    public Vector3 targetRotationOffset;

    CurveBullet curveBullet;
    public float transitionDuration = 2.0f;
    public float slowDownTimeScale = 0.3f;
    public float minActivationEnergy = 2.0f;
    public float energyConsumptionRate = 3.0f;

    private void Update()
    {
        if (isActivated)
        {
            // Unscaled time ties the drain to real seconds despite the slow-down. With
            // energyConsumptionRate 3 and timeScale 0.3, one real second costs 3 energy, where
            // scaled time would cost only 0.9.
            ownerEntity.energy -= energyConsumptionRate * Time.unscaledDeltaTime;
            playerCharacterController.canMove = false;
            playerCharacterController.canRotate = false;
            if (ownerEntity.energy <= 0 || ownerEntity.isHurt)
            {
                CancelGadget();
            }
        }
    }

    public override void OnActionButtonDown()
    {
        // Pressing needs at least minActivationEnergy. A press while already active is ignored, so
        // no second shot starts while one is live.
        if (ownerEntity.energy < minActivationEnergy)
        {
            PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(ownerEntity);
        }
        else
        {
            if (isActivated == false)
            {
                base.OnActionButtonDown();
            }
        }
    }

    public void CancelGadget()
    {
        if (isActivated)
        {
            ToggleActive(false);
        }

        // Movement and rotation are unlocked even when the gadget was not active, so this call
        // also works as a plain reset of the player's controls.
        playerCharacterController.canMove = true;
        playerCharacterController.canRotate = true;

        // Only a bullet that is still active and enabled is told to stop curving.
        if (curveBullet != null && curveBullet.isActiveAndEnabled)
        {
            curveBullet.isCurving = false;
        }
    }

    public void ToggleActive(bool isActivated)
    {
        this.isActivated = isActivated;

        // Safe cast: with another weapon type equipped this yields null.
        SniperWeapon sniperWeapon = playerActionController.equippedWeapon as SniperWeapon;
        if (sniperWeapon != null)
        {
            sniperWeapon.isShooting = isActivated;
        }

        ToggleSlowDown(isActivated);

        if (GameUIManager.instance != null && GameUIManager.instance.sniperViewController != null)
        {
            GameUIManager.instance.sniperViewController.ToggleActive(isActivated);
        }

        if (isActivated)
        {
            Messenger.Broadcast("UseGadget", gadgetId);
        }
    }

    public void ToggleSlowDown(bool slowDown)
    {
        List<TimeScaleController> timeScaleControllers = new List<TimeScaleController>();
        if (MainCameraController.instance != null)
        {
            timeScaleControllers.Add(MainCameraController.instance.GetComponent<TimeScaleController>());
        }

        if (slowDown)
        {
            Time.timeScale = slowDownTimeScale;

            // The camera's TimeScaleController switches to unscaled time while the game is slowed,
            // and back to Normal when it is restored.
            for (int i = 0; i < timeScaleControllers.Count; i++)
            {
                timeScaleControllers[i].updateMode = TimeScaleController.UpdateMode.UnscaledTime;
            }

            if (curveBullet != null)
            {
                MainCameraController.instance.target = curveBullet.transform;
                MainCameraController.instance.ChangeLookRotation(targetRotationOffset);
                MainCameraController.instance.shouldFollowTargetRotation = true;
            }
        }
        else
        {
            if (GameManager.instance != null)
            {
                // The time scale returns to 1 only when the game is not paused, so ending the
                // slow-down does not undo a pause. With no GameManager the scale is left
                // unchanged.
                if (GameManager.instance.isPaused == false)
                {
                    Time.timeScale = 1.0f;
                }
            }

            if (MainCameraController.instance != null)
            {
                MainCameraController.instance.target = ownerEntity.transform;
                MainCameraController.instance.ChangeRotation(MainCameraController.instance.defaultRotation.eulerAngles, transitionDuration, Ease.InOutSine);
                MainCameraController.instance.shouldFollowTargetRotation = false;
            }

            for (int i = 0; i < timeScaleControllers.Count; i++)
            {
                timeScaleControllers[i].updateMode = TimeScaleController.UpdateMode.Normal;
            }
        }
    }

    protected override Projectile FireProjectile()
    {
        lastFiringTime = Time.time;

        ChargeProjectileGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<ChargeProjectileGadgetLevelStats>(statsList, level);
        // The level's prefab must be a CurveBullet; any other Projectile type makes this cast
        // throw.
        var curveBulletPrefab = (CurveBullet)stats.projectilePrefab;

        curveBullet = (CurveBullet)ObjectPool.Spawn<Projectile>(curveBulletPrefab, firingPoint.position);
        curveBullet.Activate(this);

        Vector3 initialVelocity = Vector3.zero;
        // When not aiming and a nearest target exists, the bullet heads from the player toward it;
        // otherwise it goes along the gadget's forward. Either way the prefab's speed is kept: a
        // prefab velocity of (0,0,20) becomes a 20-unit vector in the new direction.
        if (startAiming == false && fireAtNearestTargetWhenNotAiming && playerActionController.equippedWeapon.nearestTarget != null)
        {
            initialVelocity = (playerActionController.equippedWeapon.nearestTarget.position - playerCharacterController.transform.position).normalized * curveBullet.velocity.magnitude;
        }
        else
        {
            initialVelocity = transform.forward * curveBullet.velocity.magnitude;
        }

        curveBullet.velocity = initialVelocity;
        curveBullet.transform.rotation = Quaternion.LookRotation(curveBullet.velocity);

        if (fireEffectPrefab != null)
        {
            ObjectPool.Spawn(fireEffectPrefab, firingPoint.position + (firingPoint.rotation * firingEffectOffset), transform.rotation);
        }

        // Slow-motion starts only after curveBullet is assigned, so ToggleSlowDown can point the
        // camera at the bullet.
        ToggleActive(true);

        return curveBullet;
    }
}
