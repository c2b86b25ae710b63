/*
 * Handles upper-body shooting and squat-shoot animation for one character, and steers an aiming
 * bone after animation runs. Shoot and the squat-shoot calls drive animator states and triggers.
 * SetAimTargetForShooting stores where the bone should point. LateUpdate blends the bone toward
 * that rotation while the upper layer is in Shoot, and back toward its animated pose otherwise.
 * The bone reference is assigned from the costume controller when a model loads.
 */
using UnityEngine;

public class PlayerAnimatorController_Roza : PlayerAnimatorController, IChargeProjectileGadgetAnimator
{
    readonly int AnimState_Shoot = Animator.StringToHash("Shoot");
    readonly int AnimState_SquatShootAim = Animator.StringToHash("SquatShoot_Aim");

    protected readonly int AnimParam_SquatShootFire = Animator.StringToHash("squatShoot_fire");
    protected readonly int AnimParam_SquatShootCancelled = Animator.StringToHash("squatShoot_cancelled");

    /// <summary>
    /// Shoot is played on this layer and IsShooting checks the same layer; they must match for the
    /// aim blend to run.
    /// </summary>
    const int AnimatorUpperPartLayer = 2;

    public Transform targetBoneForAimingRotation;
    public Vector3 targetBoneRotationOffset;

    /// <summary>
    /// Written only by SetAimTargetForShooting; used as the blend goal while shooting.
    /// </summary>
    Quaternion targetBoneRotation_aimedTarget;
    /// <summary>
    /// Carried between frames and forced onto the bone each LateUpdate, so it overrides the
    /// animation's rotation for that bone.
    /// </summary>
    Quaternion targetBoneRotation_current;

    /// <summary>
    /// Used as speed times Time.deltaTime in Slerp, which clamps the fraction to 1. At 30 fps, 50
    /// gives about 1.67 and snaps, while 30 gives exactly 1.
    /// </summary>
    public float targetBoneRotationSpeed_Default = 50;
    public float targetBoneRotationSpeed_Shooting = 30;

    /// <summary>
    /// LateUpdate comes after animation evaluation, so this write is not overwritten by the
    /// animator in the same frame.
    /// </summary>
    void LateUpdate()
    {
        if (animator == null)
            return;

        UpdateAimTargetForShooting();
    }

    #region ChargeProjectileGadgetAnimator

    public bool IsShooting()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(AnimatorUpperPartLayer);
        return stateInfo.shortNameHash == AnimState_Shoot;
    }

    public void Shoot()
    {
        animator.Play(AnimState_Shoot, AnimatorUpperPartLayer, 0);
        // Starts the smoothing from the bone's present pose rather than from an old stored
        // rotation.
        targetBoneRotation_current = targetBoneForAimingRotation.rotation;
    }

    public void SquatShootAim()
    {
        // Leftover fire or cancel triggers are cleared so they cannot cut short the new aim.
        animator.ResetTrigger(AnimParam_SquatShootCancelled);
        animator.ResetTrigger(AnimParam_SquatShootFire);
        animator.CrossFade(AnimState_SquatShootAim, 0.1f);
    }

    public void SquatShootFire()
    {
        animator.SetTrigger(AnimParam_SquatShootFire);
    }

    public void CancelSquatShoot()
    {
        animator.SetTrigger(AnimParam_SquatShootCancelled);
    }

    public void ChargeProjectileAttack_Begin()
    {
        SquatShootAim();
    }

    public void ChargeProjectileAttack_Unleash()
    {
        SquatShootFire();
    }

    public void ChargeProjectileAttack_Cancel()
    {
        CancelSquatShoot();
    }

    public void SetAimTargetForShooting(Vector3 targetPosition, Vector3 firingPosition, Vector3 playerForward)
    {
        Vector3 lookDir = targetPosition - firingPosition;
        Quaternion lookRot = Quaternion.LookRotation(lookDir, Vector3.up);

        // The Euler offset, in degrees, rotates the bone in the look rotation's local frame so its
        // axis matches the shot direction.
        targetBoneRotation_aimedTarget = lookRot * Quaternion.Euler(targetBoneRotationOffset);
    }

    void UpdateAimTargetForShooting()
    {
        if (IsShooting())
        {
            targetBoneRotation_current = Quaternion.Slerp(targetBoneRotation_current, targetBoneRotation_aimedTarget, targetBoneRotationSpeed_Shooting * Time.deltaTime);
        }
        else
        {
            // Outside Shoot, the blend target is the animated rotation, so the bone drifts back
            // into the animation.
            targetBoneRotation_current = Quaternion.Slerp(targetBoneRotation_current, targetBoneForAimingRotation.rotation, targetBoneRotationSpeed_Default * Time.deltaTime);
        }

        targetBoneForAimingRotation.rotation = targetBoneRotation_current;
    }

    #endregion
}
