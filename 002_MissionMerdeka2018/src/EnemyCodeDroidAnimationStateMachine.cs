/*
 * Raises the grenade-completed event on the sibling animation controller whenever an Animator
 * state named ThrowGrenade exits.
 */
using UnityEngine;

public class EnemyCodeDroidAnimationStateMachine : StateMachineBehaviour {
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(stateInfo.IsName("ThrowGrenade")) {
			animator.GetComponent<EnemyCodeDroidAnimationController>().RaiseThrowGrenadeAnimationCompletedEvent();
		}
	}
}
