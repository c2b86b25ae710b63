/*
 * When an attack state starts, clears the continue-next-hit flag so the next hit waits for it to
 * be set again, then stores this state's hit number on the Mika animator controller and plays that
 * hit's sound.
 */
using UnityEngine;

public class MikaAttackAnimationStateMachine : StateMachineBehaviour
{
	public int hitCount;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool(PlayerAnimatorController_Mika.AnimParam_ContinueNextHit, false);

		PlayerAnimatorController_Mika _playerAnimator = GetPlayerAnimatorController(animator) as PlayerAnimatorController_Mika;
		_playerAnimator.currentHitCount = hitCount;
		_playerAnimator.PlayAttackSound(hitCount);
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
