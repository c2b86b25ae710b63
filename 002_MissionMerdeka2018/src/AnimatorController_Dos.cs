/*
 * Drives the Dos character's attack animations and turns animator moments into C# events. Callers
 * request actions through the Trigger and combo methods, which set hashed animator parameters. The
 * relay component forwards mid-animation moments such as ready-to-throw, and the two state machine
 * behaviours report when named states are entered or left. Each On method raises its event only
 * when it has subscribers. The air-drop-smash wait is one coroutine kept in a field, so a new wait
 * replaces any running one.
 */
using System.Collections;
using UnityEngine;

public class AnimatorController_Dos : AnimatorController_CodeSoldier, IComboAttackAnimator
{               
    readonly int AnimParam_TriggerEvade = Animator.StringToHash("triggerEvade");

    readonly int AnimParam_TriggerThrowPinsLinear = Animator.StringToHash("triggerThrowPinsLinear");
    readonly int AnimParam_ThrowPinsHand = Animator.StringToHash("throwPinsHand");
    readonly int AnimParam_TriggerThrowPinsRadial = Animator.StringToHash("triggerThrowPinsRadial");
    readonly int AnimParam_TriggerPlasmaSlashBeam = Animator.StringToHash("triggerPlasmaSlashBeam");

    /// <summary>
    /// These are public and static so AnimatorStateMachine_Dos can compare an exiting state's short
    /// name hash against them. Each string must equal the state's name in the animator for the
    /// match to succeed.
    /// </summary>
    public static readonly int AnimState_ThrowPinsLinear = Animator.StringToHash("ThrowPins_Linear");
    public static readonly int AnimState_ThrowPinsRadial = Animator.StringToHash("ThrowPins_Radial");
    public static readonly int AnimState_PlasmaSlashBeam = Animator.StringToHash("PlasmaSlashBeam");
    public static readonly int AnimState_Evade = Animator.StringToHash("Evade");

    readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");
    readonly int AnimParam_TriggerComboAttackCancelled = Animator.StringToHash("triggerComboAttackCancelled");

    readonly int AnimParam_TriggerComboAttack = Animator.StringToHash("triggerComboAttack");
    readonly int AnimParam_IsDefeated = Animator.StringToHash("isDefeated");
    readonly int AnimTag_ComboAttack = Animator.StringToHash("ComboAttack");

    public CombatWeapon combatWeapon;

    #region Animator set get

    public event System.Action<int> ThrowPinsLinear_ReadyToThrowEvent;

    public event System.Action ThrowPinsLinear_FinishedEvent;

    public event System.Action ThrowPinsRadial_ReadyToThrowEvent;

    public event System.Action ThrowPinsRadial_FinishedEvent;

    public event System.Action PlasmaSlashBeam_ReadyToSpawnEvent;

    public event System.Action PlasmaSlashBeam_FinishedEvent;

    public event System.Action AirDropSmashLandedEvent;

    public event System.Action ComboAttackStateEnterEvent;

    public event System.Action ComboAttackStateExitEvent;

    public event System.Action ReadyToContinueNextHitEvent;

    public event System.Action EvadeFinishedEvent;

    public void TriggerDefeated()
    {
        animator.SetTrigger(AnimParam_IsDefeated);
    }

    public void TriggerEvade ()
    {
        animator.SetTrigger(AnimParam_TriggerEvade);
    }

    public void OnEvadeFinished ()
    {
        if (EvadeFinishedEvent != null) EvadeFinishedEvent();
    }

    /// <summary>
    /// The hand float is written before the trigger, so both parameters are in place when the
    /// animator next evaluates its transitions.
    /// </summary>
    public void TriggerThrowPinsLinear (float hand)
    {       
        animator.SetFloat(AnimParam_ThrowPinsHand, hand);
        animator.SetTrigger(AnimParam_TriggerThrowPinsLinear);        
    }

    public void OnThrowPinsLinear_ReadyToThrow (int hand)
    {
        if (ThrowPinsLinear_ReadyToThrowEvent != null) ThrowPinsLinear_ReadyToThrowEvent(hand);
    }

    public void OnThrowPinsLinear_Finished ()
    {
        if (ThrowPinsLinear_FinishedEvent != null) ThrowPinsLinear_FinishedEvent();
    }

    public void TriggerThrowPinsRadial ()
    {       
        animator.SetTrigger(AnimParam_TriggerThrowPinsRadial);      
    }

    public void OnThrowPinsRadial_ReadyToThrow ()
    {
        if (ThrowPinsRadial_ReadyToThrowEvent != null) ThrowPinsRadial_ReadyToThrowEvent();
    }

    public void OnThrowPinsRadial_Finished ()
    {
        if (ThrowPinsRadial_FinishedEvent != null) ThrowPinsRadial_FinishedEvent();
    }

    public void TriggerPlasmaSlashBeam ()
    {
        animator.SetTrigger(AnimParam_TriggerPlasmaSlashBeam);
    }

    public void OnPlasmaSlashBeam_ReadyToSpawn ()
    {
        if (PlasmaSlashBeam_ReadyToSpawnEvent != null) PlasmaSlashBeam_ReadyToSpawnEvent();
    }

    public void OnPlasmaSlashBeam_Finished ()
    {
        if (PlasmaSlashBeam_FinishedEvent != null) PlasmaSlashBeam_FinishedEvent();
    }

    /// <summary>
    /// Any earlier wait is stopped first, so repeated calls leave a single coroutine and one landed
    /// event per wait.
    /// </summary>
    public void StartWaitingForAirDropSmashLanded ()
    {
        CancelWaitingForAirDropSmashLanded();

        waitingForAirDropSmashLandedCoroutine = StartCoroutine(WaitingForAirDropSmashLanded());
    }

    Coroutine waitingForAirDropSmashLandedCoroutine;

    void CancelWaitingForAirDropSmashLanded ()
    {
        if (waitingForAirDropSmashLandedCoroutine != null)
        {
            StopCoroutine(waitingForAirDropSmashLandedCoroutine);
            waitingForAirDropSmashLandedCoroutine = null;
        }
    }

    IEnumerator WaitingForAirDropSmashLanded ()
    {           
        // Polls once per frame. If the entity never grounds, no event is raised and the coroutine
        // runs until a new wait replaces it or its GameObject is deactivated or destroyed.
        while(!this.entity.isGrounded)
        {
            yield return null;
        }

        OnAirDropSmashLanded();
    }

    void OnAirDropSmashLanded ()
    {
        if (AirDropSmashLandedEvent != null) AirDropSmashLandedEvent();
    }
    #endregion     

    /// <summary>
    /// Clears any pending cancel trigger before setting the attack trigger, so a cancel left over
    /// from an earlier combo cannot abort the new one.
    /// </summary>
    public void StartComboAttack ()
    {
        animator.ResetTrigger(AnimParam_TriggerComboAttackCancelled);
        animator.SetTrigger(AnimParam_TriggerComboAttack);
    }

    /// <summary>
    /// The bool stays true until ResetComboAttackParams or CancelNextHit clears it, so the animator
    /// sees the request at whichever point its transitions check it.
    /// </summary>
    public void ContinueNextHit ()
    {
        animator.SetBool(AnimParam_ContinueNextHit, true);
    }

    /// <summary>
    /// Called on every entry into a state carrying AnimatorStateMachine_DosComboAttack, so requests
    /// consumed by that entry do not carry into the following hit.
    /// </summary>
    public void ResetComboAttackParams ()
    {
        animator.ResetTrigger(AnimParam_TriggerComboAttackCancelled);
        animator.ResetTrigger(AnimParam_TriggerComboAttack);
        animator.SetBool(AnimParam_ContinueNextHit, false);
    }

    /// <summary>
    /// StartComboAttack resets the cancel trigger set here before a new combo begins.
    /// </summary>
    public void CancelNextHit ()
    {
        animator.SetBool(AnimParam_ContinueNextHit, false);
        animator.SetTrigger(AnimParam_TriggerComboAttackCancelled);
    }

    /// <summary>
    /// True only while layer 0's current state has the ComboAttack tag. During a transition the
    /// current state is still the source state.
    /// </summary>
    public bool IsAttacking ()
    {
        return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_ComboAttack;
    }

    /// <summary>
    /// Chases the weapon's nearest target when there is one, and the force string is then ignored.
    /// It falls back to AddForce with the string only when no target exists.
    /// </summary>
    public void AddForceWithPursue (string forceVectorString)
    {
        Transform nearestTarget = combatWeapon.nearestTarget;

        if (nearestTarget != null)
        {
            combatWeapon.StartPursueTarget(nearestTarget);
        }
        else
        {
            AddForce(forceVectorString);
        }
    }

    public void OnComboAttackStateEnter ()
    {
        if (ComboAttackStateEnterEvent != null) ComboAttackStateEnterEvent();
    }

    public void OnComboAttackStateExit ()
    {
        if (ComboAttackStateExitEvent != null) ComboAttackStateExitEvent();
    }

    public void OnReadyToContinueNextHit ()
    {
        if (ReadyToContinueNextHitEvent != null) ReadyToContinueNextHitEvent();
    }
}

/// <summary>
/// Raises the matching Finished event when one of the four named states is left, and states with
/// other names pass through with no effect. Exit fires whether the state played through or was
/// interrupted, so subscribers get the event in both cases.
/// </summary>
public class AnimatorStateMachine_Dos : StateMachineBehaviour
{
    public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit (animator, stateInfo, layerIndex);

        if (stateInfo.shortNameHash == AnimatorController_Dos.AnimState_ThrowPinsLinear)
        {
            AnimatorController_Dos animatorController = AnimatorStateMachineUtility.GetEntityAnimatorController<AnimatorController_Dos>(animator);
            animatorController.OnThrowPinsLinear_Finished();
        }
        else if (stateInfo.shortNameHash == AnimatorController_Dos.AnimState_ThrowPinsRadial)
        {
            AnimatorController_Dos animatorController = AnimatorStateMachineUtility.GetEntityAnimatorController<AnimatorController_Dos>(animator);
            animatorController.OnThrowPinsRadial_Finished();
        }
        else if (stateInfo.shortNameHash == AnimatorController_Dos.AnimState_PlasmaSlashBeam)
        {
            AnimatorController_Dos animatorController = AnimatorStateMachineUtility.GetEntityAnimatorController<AnimatorController_Dos>(animator);
            animatorController.OnPlasmaSlashBeam_Finished();
        }
        else if (stateInfo.shortNameHash == AnimatorController_Dos.AnimState_Evade)
        {
            AnimatorController_Dos animatorController = AnimatorStateMachineUtility.GetEntityAnimatorController<AnimatorController_Dos>(animator);
            animatorController.OnEvadeFinished();
        }
    }
}

public class AnimatorStateMachine_DosComboAttack : StateMachineBehaviour
{
    /// <summary>
    /// The combo parameters are reset before the entry is announced, so subscribers see cleared
    /// triggers and a false continue flag.
    /// </summary>
    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit (animator, stateInfo, layerIndex);

        AnimatorController_Dos animatorController = AnimatorStateMachineUtility.GetEntityAnimatorController<AnimatorController_Dos>(animator);
        animatorController.ResetComboAttackParams();
        animatorController.OnComboAttackStateEnter();
    }

    /// <summary>
    /// Runs each time the state is left, including a move straight into another state carrying this
    /// behaviour, so every enter event is paired with an exit.
    /// </summary>
    public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit (animator, stateInfo, layerIndex);

        AnimatorController_Dos animatorController = AnimatorStateMachineUtility.GetEntityAnimatorController<AnimatorController_Dos>(animator);
        animatorController.OnComboAttackStateExit();
    }
}
