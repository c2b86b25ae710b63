/*
 * Runs on entry to each combo attack state. It clears continueNextHit so the next hit needs a
 * fresh request, stamps the state's configured hitCount into the controller's currentHitCount, and
 * raises the controller's attack-state-enter event so the active AI state can decide whether to
 * chain another hit.
 */
using UnityEngine;

/// <summary>
/// StateMachineBehaviour of CodeMercenary_Leader animator.
/// </summary>
public class AnimatorStateMachine_CodeMercenary_Leader : StateMachineBehaviour
{
    public int hitCount;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(AnimatorController_CodeMercenary_Leader.AnimParam_ContinueNextHit, false);

        AnimatorController_CodeMercenary_Leader animatorController = GetPlayerAnimatorController(animator) as AnimatorController_CodeMercenary_Leader;
        animatorController.currentHitCount = hitCount;
        animatorController.OnAttackStateEnter();
    }

    private EntityAnimatorController GetPlayerAnimatorController(Animator animator)
    {
        EntityAnimatorController animatorController = animator.GetComponent<EntityAnimatorController>();
        if(animatorController == null)
        {
            // Falls back to the parent when the Animator sits on a child model object.
            animatorController = animator.transform.parent.GetComponent<EntityAnimatorController>();
        }

        return animatorController;
    }
}
