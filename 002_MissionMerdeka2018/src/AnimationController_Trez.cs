/*
 * Drives one character's Animator through cached hashes: action methods jump straight to named
 * states with Play (hurt uses a short CrossFade), and query methods check layer 0's current state
 * by its short-name hash or its tag hash. Each On method raises its matching C# event when it has
 * subscribers, so whatever calls it notifies the listeners at that animation moment. Start puts
 * the character into the idle state. The hashes must match the state names, tags and parameters
 * defined in the Animator, or the Play calls and the checks will never match.
 */
using System;
using UnityEngine;

public class AnimationController_Trez : MonoBehaviour
{
    public Animator animator;

    /// <summary>
    /// State hashes are computed once per type and shared by every instance, so no strings are
    /// hashed per call; a typo here makes Play target a state that does not exist.
    /// </summary>
    protected static readonly int AnimState_Idle = Animator.StringToHash("Idle_Angry");
    protected static readonly int AnimState_Walk = Animator.StringToHash("Walk_Angry");
    protected static readonly int AnimState_Hurt = Animator.StringToHash("Hurt");
    protected static readonly int AnimState_Punch = Animator.StringToHash("Punch");
    protected static readonly int AnimState_Slam = Animator.StringToHash("Slam");
    protected static readonly int AnimState_DashAttack_Prepare = Animator.StringToHash("DashAttack_Prepare");
    protected static readonly int AnimState_DashAttack_Dash = Animator.StringToHash("DashAttack_Dash");
    protected static readonly int AnimState_DashAttack_Smash = Animator.StringToHash("DashAttack_Smash");
    protected static readonly int AnimState_Defend = Animator.StringToHash("Defend");
    protected static readonly int AnimState_Defend_BreakOut = Animator.StringToHash("Defend_BreakOut");
    protected static readonly int AnimState_Defeated = Animator.StringToHash("Defeated");
    protected static readonly int AnimState_ActivateBarrier = Animator.StringToHash("ActivateBarrier");
    protected static readonly int AnimState_TurnBerserk = Animator.StringToHash("TurnBerserk");

    /// <summary>
    /// Tag hashes are compared against tagHash, so any state carrying the tag counts and one check
    /// can cover an attack made of several states.
    /// </summary>
    protected static readonly int AnimTag_SlamAttack = Animator.StringToHash("SlamAttack");
    protected static readonly int AnimTag_DashAttack = Animator.StringToHash("DashAttack");

    /// <summary>
    /// Parameter hashes must match the Animator's parameter names and types (float, bool, float).
    /// </summary>
    protected static readonly int AnimParam_MovementSpeed = Animator.StringToHash("movementSpeed");
    protected static readonly int AnimParam_Hurting = Animator.StringToHash("hurting");
    protected static readonly int AnimParam_HurtType = Animator.StringToHash("hurtType");

    /// <summary>
    /// Raised only through the On methods below; subscribers attach with += and detach with -=.
    /// </summary>
    public event Action SlamHitGroundEvent;
    public event Action PunchHitEvent;
    public event Action DashAttackSmashHitEvent;
    public event Action ReadyToActivateBarrierEvent;
    public event Action ReadyToTurnBerserkEvent;

    private void Start()
    {
        Idle();
    }

    /// <summary>
    /// Scales playback of the whole Animator: 1 is normal, 0.5 is half speed and 0 freezes it.
    /// </summary>
    public void SetAnimatorSpeed(float speed)
    {
        animator.speed = speed;
    }

    public void Idle()
    {
        animator.Play(AnimState_Idle);
    }

    public void StartHurt()
    {
        // The CrossFade duration is normalized to the state's length, so 0.05 blends over 5% of
        // the Hurt clip instead of a fixed number of seconds.
        animator.CrossFade(AnimState_Hurt, 0.05f);
        // hurting stays true until EndHurt is called, so each StartHurt needs a matching EndHurt.
        animator.SetBool(AnimParam_Hurting, true);
        // Random.value lies between 0 and 1 inclusive; the Animator decides how hurtType is used.
        animator.SetFloat(AnimParam_HurtType, UnityEngine.Random.value);
    }

    public void EndHurt()
    {
        animator.SetBool(AnimParam_Hurting, false);
    }

    public void UpdateMovementSpeed(float speed)
    {
        animator.SetFloat(AnimParam_MovementSpeed, speed);
    }

    public bool IsWalking()
    {
        // During a transition, the current state info still reports the source state, so this
        // stays true until a blend out of Walk completes.
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_Walk;
    }

    public void Punch()
    {
        animator.Play(AnimState_Punch);
    }

    public void SlamAttack()
    {
        animator.Play(AnimState_Slam);
    }

    public bool IsPlayingSlamAttack()
    {
        // True for any layer-0 state tagged SlamAttack, not only the Slam state that SlamAttack()
        // plays.
        return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_SlamAttack;
    }

    public void PrepareDashAttack()
    {
        animator.Play(AnimState_DashAttack_Prepare);
    }

    public void StartDashAttack()
    {
        animator.Play(AnimState_DashAttack_Dash);
    }

    public void DashAttackSmash()
    {
        animator.Play(AnimState_DashAttack_Smash);
    }

    public bool IsPlayingDashAttack()
    {
        // Covers all states tagged DashAttack, so the prepare, dash and smash steps can be checked
        // together if they share the tag.
        return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_DashAttack;
    }

    public void Defend()
    {
        animator.Play(AnimState_Defend);
    }

    public void DefendBreakOut()
    {
        animator.Play(AnimState_Defend_BreakOut);
    }

    public void ActivateBarrier()
    {
        animator.Play(AnimState_ActivateBarrier);
    }

    public bool IsActivatingBarrier()
    {
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_ActivateBarrier;
    }

    public void TurnBerserk()
    {
        animator.Play(AnimState_TurnBerserk);
    }

    public bool IsPlayingBerserk()
    {
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_TurnBerserk;
    }

    public void Defeated()
    {
        animator.Play(AnimState_Defeated);
    }

    public void OnSlamHitGround()
    {
        // The null check matters because raising an event with no subscribers would throw a
        // NullReferenceException; the same pattern repeats in each On method.
        if (SlamHitGroundEvent != null)
        {
            SlamHitGroundEvent();
        }
    }

    public void OnPunchHit()
    {
        if (PunchHitEvent != null)
        {
            PunchHitEvent();
        }
    }

    public void OnDashAttackSmashHit()
    {
        if (DashAttackSmashHitEvent != null)
        {
            DashAttackSmashHitEvent();
        }
    }

    public void OnReadyToActivateBarrier()
    {
        if (ReadyToActivateBarrierEvent != null)
        {
            ReadyToActivateBarrierEvent();
        }
    }

    public void OnReadyToTurnBerserk()
    {
        if (ReadyToTurnBerserkEvent != null)
        {
            ReadyToTurnBerserkEvent();
        }
    }
}
