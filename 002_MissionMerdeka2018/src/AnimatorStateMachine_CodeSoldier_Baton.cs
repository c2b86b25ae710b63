/*
 * Runs on baton attack states in the animator. On each state entry it clears continueNextHit,
 * stores this state's hitCount on the baton controller and raises that controller's attack-enter
 * event. The controller is looked up on the animator's object first, then on its parent.
 */
using UnityEngine;

public class AnimatorStateMachine_CodeSoldier_Baton : StateMachineBehaviour
{
    public int hitCount;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Because the bool is cleared first, the next hit follows only if ContinueNextHit is
        // called again while this state plays.
        animator.SetBool(AnimatorController_CodeSoldier_Baton.AnimParam_ContinueNextHit, false);

        var animatorController = GetPlayerAnimatorController(animator) as AnimatorController_CodeSoldier_Baton;
        animatorController.currentHitCount = hitCount;
        
        animatorController.OnAttackStateEnter();
    }
    
    private EntityAnimatorController GetPlayerAnimatorController(Animator animator)
    {
        var controller = animator.GetComponent<EntityAnimatorController>();
        if (controller == null)
        {
            controller = animator.transform.parent.GetComponent<EntityAnimatorController>();
        }
        return controller;
    }
}
