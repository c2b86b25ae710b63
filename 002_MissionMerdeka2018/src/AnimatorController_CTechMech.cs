/*
 * Drives the mech's visual response. Each LateUpdate it blends an upper-body rotator toward either
 * the aim set by the action controller or the body's forward, turns the whole entity toward the
 * last aim when it is standing still, then raises LateUpperPartUpdateEvent so listeners see the
 * final pose. The input flags last one frame: callers must set them before LateUpdate, because the
 * rotation step clears both. It also switches the machine-gun animator bool and its particles and
 * the dash booster particles, and takes those effect references from whichever model the binder
 * reports.
 */
using UnityEngine;
using System;

public class AnimatorController_CTechMech : EntityAnimatorController
{
    private const int AnimatorUpperPartLayer = 1;
    protected static readonly int AnimParam_MachineGunFiring = Animator.StringToHash("isMachineGunFiring");

    public float lookRotationSpeed = 10f;
    public float transformRotationResetSpeed = 10f;
    public EntityModelBinder modelBinder;
    public ParticleSystem machineGunFiringEffect;
    public ParticleSystem[] dashBoosterEffects;

    public Transform upperPartRotator;

    public event Action LateUpperPartUpdateEvent;

    private EntityModel_CTechMech model_mech;
    private Vector3 upperPartLookDirection;
    private Quaternion newUpperPartRotation;
    private Quaternion upperPartRotation;
    private Transform entityTransform;

    public bool hasRotationInput { get; set; }
    public bool hasMovementInput { get; set; }

    private void Start()
    {
        if (modelBinder != null) {
            // It subscribes and then calls the handler at once, so a model selected before Start
            // is also applied.
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            OnEntityModelSet(modelBinder.selectedEntityModel);
        }
        entityTransform = entity.transform;
    }

    private void LateUpdate()
    {
        UpdateUpperPartLookRotation();

        if (LateUpperPartUpdateEvent != null) {
            LateUpperPartUpdateEvent();
        }
    }

    public void SetUpperPartLookDirection(Vector3 upperPartLookDirection)
    {
        this.upperPartLookDirection = upperPartLookDirection;
    }

    private void UpdateUpperPartLookRotation()
    {
        // The stored rotation is re-applied first, because the Animator runs before LateUpdate and
        // may have overwritten the rotator; the blend then continues from last frame's result.
        upperPartRotator.rotation = upperPartRotation;
        if (!hasRotationInput) {

            if (!hasMovementInput) {
                // LookRotation needs a non-zero vector, and the aim stays zero until the first aim
                // or movement sets it.
                if (upperPartLookDirection.sqrMagnitude > 0) {
                    entityTransform.rotation = Quaternion.Lerp(entityTransform.rotation, Quaternion.LookRotation(upperPartLookDirection, entityTransform.up), transformRotationResetSpeed * Time.deltaTime);
                }
            }
            else {
                // While moving without aim, the aim follows the body forward, so once movement
                // stops the body-turn step has nothing left to turn toward.
                upperPartLookDirection = entityTransform.forward;
            }

            newUpperPartRotation = Quaternion.LookRotation(entityTransform.forward);
        }
        else {
            newUpperPartRotation = Quaternion.LookRotation(upperPartLookDirection, upperPartRotator.up);
        }

        // The blend factor is lookRotationSpeed * deltaTime, for example 10 * 0.016 = 0.16, so
        // each frame covers 16% of the remaining angle; Lerp clamps values above 1, so a long
        // frame snaps.
        upperPartRotation = Quaternion.Lerp(upperPartRotator.rotation, newUpperPartRotation, lookRotationSpeed * Time.deltaTime);
        upperPartRotator.rotation = upperPartRotation;

        // Reset
        hasRotationInput = false;
        hasMovementInput = false;
    }

    public bool IsMachineGunFiring()
    {
        return animator.GetBool(AnimParam_MachineGunFiring);
    }

    public void MachineGun_StartFiring()
    {
        animator.SetBool(AnimParam_MachineGunFiring, true);
        ToggleMachineGunFiringEffect(true);
    }

    public void MachineGun_EndFiring()
    {
        // When the animator component is not active and enabled, both the parameter change and the
        // particle stop are skipped.
        if (!animator.isActiveAndEnabled) {
            return;
        }
        animator.SetBool(AnimParam_MachineGunFiring, false);
        ToggleMachineGunFiringEffect(false);
    }

    private void ToggleMachineGunFiringEffect(bool active)
    {
        if (machineGunFiringEffect == null) {
            return;
        }

        if (active) {
            machineGunFiringEffect.Play();
        }
        else {
            machineGunFiringEffect.Stop();
        }
    }

    public override void StartDash()
    {
        base.StartDash();
        ToggleDashBooster(true);
    }

    public override void EndDash()
    {
        base.EndDash();
        ToggleDashBooster(false);
    }

    private void ToggleDashBooster(bool active)
    {
        if (dashBoosterEffects == null) {
            return;
        }

        // Every booster in the array is started or stopped together; a null array means the mech
        // has no boosters.
        for (var i = 0; i < dashBoosterEffects.Length; ++i) {
            ParticleSystem dashBoosterEffect = dashBoosterEffects[i];
            if (active) {
                dashBoosterEffect.Play();
            }
            else {
                dashBoosterEffect.Stop();
            }
        }
    }

    #region Model

    private void OnEntityModelSet(EntityModel model)
    {
        // A null model leaves all references as they were. A non-mech model sets model_mech to
        // null but keeps the previous effect and rotator references.
        if (model == null) {
            return;
        }

        model_mech = model as EntityModel_CTechMech;
        if (model_mech == null) {
            return;
        }

        machineGunFiringEffect = model_mech.machineGunFiringEffect;
        upperPartRotator = model_mech.upperPartRotator;
        dashBoosterEffects = model_mech.dashBoosterEffects;
    }

    public void OnFootLanded_Left()
    {
        // The foot effects play only while grounded, so landing frames that run in the air trigger
        // nothing.
        if (entity.isGrounded) {
            model_mech.OnFootLanded_Left();
        }
    }

    public void OnFootLanded_Right()
    {
        if (entity.isGrounded) {
            model_mech.OnFootLanded_Right();
        }
    }

    #endregion

}
