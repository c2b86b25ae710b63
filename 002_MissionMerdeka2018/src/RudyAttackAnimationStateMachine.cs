/*
 * On entering a Rudy attack state, resets the ContinueNextHit animator flag, records this state's
 * hitCount on the Rudy animator controller and plays the matching attack sound.
 */
using UnityEngine;

public class RudyAttackAnimationStateMachine : StateMachineBehaviour
{
	public int hitCount;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Cleared on every hit entry so that a request made during the previous hit does not carry
		// into this one.
		animator.SetBool(PlayerAnimatorController_Rudy.AnimParam_ContinueNextHit, value: false);
		PlayerAnimatorController_Rudy playerAnimatorController_Rudy = GetPlayerAnimatorController(animator) as PlayerAnimatorController_Rudy;
		playerAnimatorController_Rudy.currentHitCount = hitCount;
		playerAnimatorController_Rudy.PlayAttackSound(hitCount);
	}

	private PlayerAnimatorController GetPlayerAnimatorController(Animator animator)
	{
		PlayerAnimatorController playerAnimatorController = animator.GetComponent<PlayerAnimatorController>();
		if (playerAnimatorController == null)
		{
			playerAnimatorController = animator.transform.parent.GetComponent<PlayerAnimatorController>();
		}
		return playerAnimatorController;
	}
}
