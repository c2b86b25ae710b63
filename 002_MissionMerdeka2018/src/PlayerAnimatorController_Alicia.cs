/*
 * Drives one character's upper-body shooting and squat-shoot animations, and turns an aiming bone
 * toward a target after the animator has posed it. Shoot and the squat-shoot methods push states
 * and triggers into the animator. SetAimTargetForShooting stores a goal rotation. Each LateUpdate
 * then blends the bone toward that goal while the Shoot state plays on the upper layer, or back
 * toward its animated pose otherwise. The bone reference comes from the costume controller when a
 * model is loaded.
 */
using UnityEngine;

public class PlayerAnimatorController_Alicia : PlayerAnimatorController, IChargeProjectileGadgetAnimator
{
    readonly int AnimState_Shoot = Animator.StringToHash("Shoot");
    readonly int AnimState_SquatShootAim = Animator.StringToHash("SquatShoot_Aim");

    protected readonly int AnimParam_SquatShootFire = Animator.StringToHash("squatShoot_fire");
    protected readonly int AnimParam_SquatShootCancelled = Animator.StringToHash("squatShoot_cancelled");

    /// <summary>
    /// Layer index that Shoot plays on; IsShooting reads this same layer, so changing one without
    /// the other stops the aim blend from ever running.
    /// </summary>
    const int AnimatorUpperPartLayer = 2;

    public Transform targetBoneForAimingRotation;
    public Vector3 targetBoneRotationOffset;

    /// <summary>
    /// Goal rotation written by SetAimTargetForShooting; the bone blends toward it only while Shoot
    /// is the current upper-layer state.
    /// </summary>
    Quaternion targetBoneRotation_aimedTarget;
    /// <summary>
    /// Smoothed rotation kept across frames and written onto the bone each LateUpdate, replacing
    /// whatever the animation set.
    /// </summary>
    Quaternion targetBoneRotation_current;

    /// <summary>
    /// Multiplied by Time.deltaTime to form the Slerp fraction, which Slerp clamps to 1: at 60 fps,
    /// 50 gives about 0.83 per frame and 30 gives 0.5.
    /// </summary>
    public float targetBoneRotationSpeed_Default = 50;
    public float targetBoneRotationSpeed_Shooting = 30;

    /// <summary>
    /// Runs after the animator has evaluated, so the bone rotation written here is the one that
    /// gets rendered.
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
        // Seeds the smoothed rotation from the bone's current pose, so the blend toward the aim
        // starts where the arm actually is.
        targetBoneRotation_current = targetBoneForAimingRotation.rotation;
    }

    public void SquatShootAim()
    {
        // Clears fire and cancel triggers left from an earlier attempt, so they cannot end the new
        // aim state at once.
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

        // The Euler offset, in degrees, is applied in the look rotation's local frame to line the
        // bone's own axis up with the firing direction.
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
            // Out of Shoot, the target is the bone's animated rotation, so it eases back into the
            // animation instead of snapping.
            targetBoneRotation_current = Quaternion.Slerp(targetBoneRotation_current, targetBoneForAimingRotation.rotation, targetBoneRotationSpeed_Default * Time.deltaTime);
        }

        targetBoneForAimingRotation.rotation = targetBoneRotation_current;
    }

    #endregion

}
