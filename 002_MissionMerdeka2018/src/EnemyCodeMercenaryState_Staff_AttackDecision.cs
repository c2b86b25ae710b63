/*
 * Runs the base attack-decision update, then switches to the staff attack state.
 */
using UnityEngine;
using Prime31.StateKit;
using Prime31;

public class EnemyCodeMercenaryState_Staff_AttackDecision : EnemyCodeMercenaryState_AttackDecision
{
	public override void update(float deltaTime)
	{
		base.update(deltaTime);

		//Transition to Attack.
		_context.stateMachine.changeState<EnemyCodeMercenaryState_Staff_Attack>();
	}
}
