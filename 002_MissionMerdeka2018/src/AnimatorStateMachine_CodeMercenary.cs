/*
 * Animator state behaviour that tells the mercenary controller when an EvadeRight or EvadeLeft
 * state exits.
 */
using UnityEngine;

public class AnimatorStateMachine_CodeMercenary : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateExit(animator, stateInfo, layerIndex);

		// Matching uses short state names, so these states must keep those names.
		if (stateInfo.shortNameHash == AnimatorController_CodeMercenary.AnimState_EvadeRight ||
		    stateInfo.shortNameHash == AnimatorController_CodeMercenary.AnimState_EvadeLeft)
		{
			var animatorController = animator.GetEntityAnimatorController<AnimatorController_CodeMercenary>();
			animatorController.OnEvadeFinished();
		}
	}
}
