/*
 * Sits on the staff attack states and clears continueNextHit on each state entry, so every further
 * hit must be requested again. It then passes this state's hitCount and the entry notice to the
 * staff animator controller.
 */
using UnityEngine;

public class AnimatorStateMachine_CodeMercenary_Staff : StateMachineBehaviour
{
	public int hitCount = 0;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//Reset continue.
		animator.SetBool(AnimatorController_CodeMercenary_Staff.AnimParam_ContinueNextHit, false);

		AnimatorController_CodeMercenary_Staff playerAnimatorController_Staff = GetPlayerAnimatorController(animator) as AnimatorController_CodeMercenary_Staff;
		playerAnimatorController_Staff.currentHitCount = hitCount;
		playerAnimatorController_Staff.OnAttackStateEnter();
	}


	private EntityAnimatorController GetPlayerAnimatorController(Animator animator)
	{
		EntityAnimatorController playerAnimatorController = animator.GetComponent<EntityAnimatorController>();

		if (playerAnimatorController == null)
		{
			// Falls back to the parent transform when the Animator sits on a child model object.
			playerAnimatorController = animator.transform.parent.GetComponent<EntityAnimatorController>();
		}

		return playerAnimatorController;
	}

}
