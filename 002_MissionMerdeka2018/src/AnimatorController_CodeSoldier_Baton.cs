/*
 * Adds combo attack control to the soldier animator controller. StartAttack, ContinueNextHit and
 * CancelNextHit drive animator triggers and a bool. Each Update samples whether layer 0's current
 * state is tagged Attack and copies the result to the optional character controller. The attack
 * state behaviour sets currentHitCount and calls OnAttackStateEnter, which raises
 * AttackStateEnterEvent.
 */
using System;
using UnityEngine;

[Obsolete]
public class AnimatorController_CodeSoldier_Baton : AnimatorController_CodeSoldier
{
    public EntityCharacterController playerCharacterController;
    
    public event Action AttackStateEnterEvent;
    
    private readonly int AnimParam_AttackCancelled = Animator.StringToHash("attackCancelled");
    private readonly int AnimParam_Attack = Animator.StringToHash("attack");
    private readonly int AnimTag_Attack = Animator.StringToHash("Attack");
    public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");
    
    public bool isAttacking { get; private set; }
    
    /// <summary>
    /// The baton weapon compares currentHitCount with this cap before queuing another hit.
    /// </summary>
    public const int MaxAttackHitCount = 3;
    public int currentHitCount { get; set; }

    protected override void Update()
    {
        base.Update();

        isAttacking = IsAttacking();
        if (playerCharacterController != null)
        {
            playerCharacterController.isAttacking = isAttacking;
        }
    }

    public void StartAttack()
    {
        // Clearing a cancel left over from an earlier CancelNextHit keeps it from aborting the new
        // attack.
        animator.ResetTrigger(AnimParam_AttackCancelled);
        animator.SetTrigger(AnimParam_Attack);
    }

    public void ContinueNextHit()
    {
        animator.SetBool(AnimParam_ContinueNextHit, true);
    }

    public void CancelNextHit()
    {
        animator.SetBool(AnimParam_ContinueNextHit, false);
        animator.SetTrigger(AnimParam_AttackCancelled);
    }

    public bool IsAttacking()
    {
        // Only layer 0 is checked, and only its current state's tag, so the result is false once
        // that layer's current state is not tagged Attack.
        return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_Attack;
    }

    public void OnAttackStateEnter()
    {
        if (AttackStateEnterEvent != null)
        {
            AttackStateEnterEvent();    
        }
    }
}
