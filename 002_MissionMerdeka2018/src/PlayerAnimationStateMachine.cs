/*
 * When a pick-up, drop or throw state exits, raises the matching completion event on the player
 * animator controller; exits from other states do nothing.
 */
using UnityEngine;

public class PlayerAnimationStateMachine : StateMachineBehaviour
{
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// States are matched by short name hash, which leaves out the layer and sub-state machine
		// path, so a state with the same name anywhere also matches.
		if(stateInfo.shortNameHash == EntityAnimatorController.AnimState_PickUp)
		{
			GetPlayerAnimatorController(animator).RaisePickUpAnimationCompletedEvent();
		}
		else if (stateInfo.shortNameHash == EntityAnimatorController.AnimState_Drop)
		{
			GetPlayerAnimatorController(animator).RaiseDropAnimationCompletedEvent();
		}
		else if (stateInfo.shortNameHash == EntityAnimatorController.AnimState_Throw)
		{
			GetPlayerAnimatorController(animator).RaiseThrowAnimationCompletedEvent();
		}
	}

	private PlayerAnimatorController GetPlayerAnimatorController(Animator animator)
	{
		// Looks on the animator's own object first, then on its parent.
		PlayerAnimatorController _playerAnimator = animator.GetComponent<PlayerAnimatorController>();
		if (_playerAnimator == null)
		{
			_playerAnimator = animator.transform.parent.GetComponent<PlayerAnimatorController>();
		}
		return _playerAnimator;
	}
}
