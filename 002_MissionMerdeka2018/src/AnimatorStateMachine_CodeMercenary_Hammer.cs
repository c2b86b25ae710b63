/*
 * Attached to hammer combo states. On entering one, it clears the continue flag, records which hit
 * this is, and notifies the hammer controller.
 */
using UnityEngine;

public class AnimatorStateMachine_CodeMercenary_Hammer : StateMachineBehaviour
{
	/// <summary>
	/// Set per state in the inspector; the attack state compares it against MaxAttackHitCount.
	/// </summary>
	public int hitCount;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Because the flag is cleared on entry, the next hit plays only if a listener calls
		// ContinueNextHit during this one.
		animator.SetBool(AnimatorController_CodeMercenary_Hammer.AnimParam_ContinueNextHit, false);

		var animController = GetPlayerAnimatorController(animator) as AnimatorController_CodeMercenary_Hammer;
		animController.currentHitCount = hitCount;

		animController.OnAttackStateEnter();
	}

	private EntityAnimatorController GetPlayerAnimatorController(Animator animator)
	{
		var animationController = animator.GetComponent<EntityAnimatorController>();

		// When this behaviour attached to child
		if (animationController == null)
		{
			animationController = animator.transform.parent.GetComponent<EntityAnimatorController>();
		}

		return animationController;
	}
}
