/*
 * Animation glue for a melee combo character. It starts and chains hits, reports whether an
 * Attack-tagged state plays on layer 0, and adds a horizontal lunge toward the nearest target
 * whenever force is requested. Each Update polls the animator and copies the attacking flag to the
 * entity's light-damage cancel flag (inverted) and to the character controller.
 */
using UnityEngine;

public class PlayerAnimatorController_Bakar : PlayerAnimatorController
{
    public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");

    readonly int AnimState_Hit1 = Animator.StringToHash("Hit1");
    readonly int AnimState_ThrowShield = Animator.StringToHash("ThrowShield");
    
    readonly int AnimTag_Attack = Animator.StringToHash("Attack");

    public float targetPursueDistanceMin = 2;
    public float targetPursueForceMultiplier = 10;
    public AudioClip[] attackSounds;

    /// <summary>
    /// Refreshed every Update from the layer-0 state tag, so it lags the animator by at most one
    /// frame.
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
        animator.SetBool(AnimParam_ContinueNextHit, true);
    }

    public bool IsAttacking()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        return stateInfo.tagHash == AnimTag_Attack;
    }
        
    /// <summary>
    /// Base force is applied first; a lunge is then added toward the weapon's nearest target.
    /// Example: target 6 units away on the ground plane, minimum 2, multiplier 10 gives a force of
    /// 60 toward it. At 2 units or less, or with no target, a zero vector is added.
    /// </summary>
    public override void AddForce(string forceVectorString)
    {
        base.AddForce(forceVectorString);

        Vector3 addingForce;

        addingForce = new Vector3();

        Transform nearestTarget = playerActionController.equippedWeapon.nearestTarget;
        if (nearestTarget != null)
        {
            Vector3 playerToTarget = nearestTarget.position - playerCharacterController.transform.position;
            // Height difference is dropped, so the lunge stays horizontal and its size uses ground
            // distance only.
            playerToTarget.y = 0;
            float distance = playerToTarget.magnitude;

            if (distance > targetPursueDistanceMin)
            {
                // normalized times distance is the flat vector itself, so the force grows linearly
                // with distance.
                addingForce = playerToTarget.normalized * distance * targetPursueForceMultiplier;
            }
        }

        playerCharacterController.AddForce(addingForce);
    }

    public void UnleashPowerSmash()
    {
        (playerActionController.equippedWeapon as CombatGlove).UnleashPowerSmash();
    }

    public void ThrowShield()
    {
        animator.Play(AnimState_ThrowShield);
    }

    public void PlayAttackSound(int hitCount)
    {
        // hitCount is 1-based: hit 1 plays attackSounds[0]. A missing array, or a count of 0 or
        // past the end, plays nothing.
        int index = hitCount - 1;
        if (attackSounds == null || index < 0 || index >= attackSounds.Length)
            return;

        AudioManager.PlaySoundOneShot(attackSounds[index]);
    }
}
