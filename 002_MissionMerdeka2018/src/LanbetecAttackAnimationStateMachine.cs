/*
 * Animator state behaviour that runs on entering an attack combo state. It hands the state info
 * and its two inspector flags, autoContinueNextHit and canCharge, to the Lanbetec player animator
 * controller.
 */
using UnityEngine;

public class LanbetecAttackAnimationStateMachine : StateMachineBehaviour
{
	public bool autoContinueNextHit;

	public bool canCharge;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Needs a PlayerAnimatorController_Lanbetec; any other controller type casts to null here.
		PlayerAnimatorController_Lanbetec playerAnimatorController_Lanbetec = GetPlayerAnimatorController(animator) as PlayerAnimatorController_Lanbetec;
		playerAnimatorController_Lanbetec.OnEnterComboState(stateInfo, autoContinueNextHit, canCharge);
	}

	private PlayerAnimatorController GetPlayerAnimatorController(Animator animator)
	{
		// Looks on the animator's own object first, then on its direct parent, which covers models
		// nested one level under the controller.
		PlayerAnimatorController playerAnimatorController = animator.GetComponent<PlayerAnimatorController>();
		if (playerAnimatorController == null)
		{
			playerAnimatorController = animator.transform.parent.GetComponent<PlayerAnimatorController>();
		}
		return playerAnimatorController;
	}
}
