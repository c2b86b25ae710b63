/*
 * Animation glue for a combo fighter with a charge-projectile shackle attack. Each Update polls
 * layer 0 for an Attack tag and copies the result to the character controller and, inverted, to
 * the entity's light-damage cancel flag. Hits are started and chained through a state and a bool.
 * AddForceWithPursue lets the weapon cast to CombatFist chase the nearest target, or otherwise
 * applies plain force. The charge-projectile methods drive aim, fire and cancel triggers.
 */
using UnityEngine;

public class PlayerAnimatorController_Rudy : PlayerAnimatorController, IChargeProjectileGadgetAnimator
{
    public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");

    readonly int AnimState_Hit1 = Animator.StringToHash("Hit1");
    readonly int AnimState_ShacklesAim = Animator.StringToHash("Shackles_aim");

    protected readonly int AnimParam_ShacklesFire = Animator.StringToHash("Shackles_fire");
    protected readonly int AnimParam_ShacklesCancelled = Animator.StringToHash("Shackles_cancelled");

    readonly int AnimTag_Attack = Animator.StringToHash("Attack");
    
    public float targetPursueDistanceMin = 2;
    public float targetPursueForceMultiplier = 10;
    public AudioClip[] attackSounds;
    public Vector3 transformOffsetWhenAttacking;

    /// <summary>
    /// Recomputed each Update from the layer-0 state tag.
    /// </summary>
    public bool isAttacking { get; private set; }
    public int currentHitCount { get; set; }

    void Update()
    {
        isAttacking = IsAttacking();

        playerActionController.playerEntity.shouldCancelActionByLightDamage = !isAttacking;

        playerCharacterController.isAttacking = isAttacking;
    }

    public void StartAttack()
    {
        animator.Play(AnimState_Hit1);
    }

    public void ContinueNextHit()
    {
        // Only sets the bool; nothing here clears it.
        animator.SetBool(AnimParam_ContinueNextHit, true);
    }

    public bool IsAttacking()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        return stateInfo.tagHash == AnimTag_Attack;
    }

    public void AddForceWithPursue(string forceVectorString)
    {
        // A target present means the weapon pursues it instead of a fixed force being applied.
        Transform nearestTarget = playerActionController.equippedWeapon.nearestTarget;
        if (nearestTarget != null)
        {
            (playerActionController.equippedWeapon as CombatFist).StartPursueTarget(nearestTarget);
        }
        else
        {
            AddForce(forceVectorString);
        }
    }

    public void PlayAttackSound(int hitCount)
    {
        // hitCount counts from 1, so hit 1 maps to attackSounds[0]. A null array, or an
        // out-of-range index, plays nothing.
        int index = hitCount - 1;
        if (attackSounds == null || index < 0 || index >= attackSounds.Length)
            return;

        AudioManager.PlaySoundOneShot(attackSounds[index]);
    }

    public void ChargeProjectileAttack_Begin()
    {
        // Clears stale cancel and fire triggers before starting a new aim.
        animator.ResetTrigger(AnimParam_ShacklesCancelled);
        animator.ResetTrigger(AnimParam_ShacklesFire);
        animator.SetTrigger(AnimState_ShacklesAim);
    }

    public void ChargeProjectileAttack_Unleash()
    {
        animator.SetTrigger(AnimParam_ShacklesFire);
    }

    public void ChargeProjectileAttack_Cancel()
    {
        animator.SetTrigger(AnimParam_ShacklesCancelled);
    }
}
