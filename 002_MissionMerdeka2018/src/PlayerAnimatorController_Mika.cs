/*
 * Animation glue for a melee character with combo hits and an armor slam. Each Update polls layer
 * 0 for Attack and Slam tags. The attacking flag is copied to the character controller and,
 * inverted, to the entity's light-damage cancel flag; the slamming flag is only exposed. AddForce
 * adds a horizontal lunge toward the nearest target. UnleashArmorSlam hands off to the weapon cast
 * to CombatArmor and then turns movement and rotation back on.
 */
using UnityEngine;

public class PlayerAnimatorController_Mika : PlayerAnimatorController
{
    public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");

    readonly int AnimState_Hit1 = Animator.StringToHash("Hit1");

    readonly int AnimTag_Attack = Animator.StringToHash("Attack");
    readonly int AnimTag_Slam = Animator.StringToHash("Slam");

    public float targetPursueDistanceMin = 2;
    public float targetPursueForceMultiplier = 10;
    public AudioClip[] attackSounds;

    /// <summary>
    /// Both flags are recomputed every Update from the layer-0 state tag.
    /// </summary>
    public bool isAttacking { get; private set; }
    public bool isSlamming { get; private set; }
    public int currentHitCount { get; set; }

    void Update()
    {
        isAttacking = IsAttacking();
        isSlamming = IsSlamming();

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

    public bool IsSlamming()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        return stateInfo.tagHash == AnimTag_Slam;
    }

    /// <summary>
    /// Example: a target 5 units away on the ground plane, with minimum 2 and multiplier 10, adds a
    /// force of 50 toward it. At 2 or closer, or with no target, only the base force applies, since
    /// a zero vector is added.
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
            // Height is dropped so the lunge stays horizontal.
            playerToTarget.y = 0;
            float distance = playerToTarget.magnitude;

            if (distance > targetPursueDistanceMin)
            {
                addingForce = playerToTarget.normalized * distance * targetPursueForceMultiplier;
            }
        }

        playerCharacterController.AddForce(addingForce);
    }
        
    public void ExecuteArmorSlam()
    {
        animator.Play(AnimTag_Slam);
    }

    public void UnleashArmorSlam()
    {
        (playerActionController.equippedWeapon as CombatArmor).UnleashArmorSlam();

        // Set after the slam is released, regardless of what disabled them.
        playerCharacterController.canMove = true;
        playerCharacterController.canRotate = true;
    }

    public void PlayAttackSound(int hitCount)
    {
        // hitCount is 1-based, so hit 3 plays attackSounds[2]. A null array, or an index out of
        // range, plays nothing.
        int index = hitCount - 1;
        if (attackSounds == null || index < 0 || index >= attackSounds.Length)
            return;

        AudioManager.PlaySoundOneShot(attackSounds[index]);
    }
}
