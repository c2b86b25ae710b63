/*
 * Hammer attack decision: with a target in line of sight it picks either the combo or the hammer
 * smash, otherwise it seeks.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Hammer_AttackDecision : EnemyCodeMercenaryState_AttackDecision
{
	public override void update(float deltaTime)
	{
		var target = _context.currentTarget;
		if (target == null || !_context.IsTargetInLineOfSight(target.transform))
		{
			_context.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			return;
		}

		// The int overload excludes the upper bound, giving 0 or 1, so each branch has an even
		// chance.
		var randomInt = Random.Range(0, 2);
		if (randomInt > 0)
		{
			_context.stateMachine.changeState<EnemyCodeMercenaryState_Hammer_Attack>();
		}
		else
		{
			_context.stateMachine.changeState<EnemyCodeMercenaryState_Hammer_HammerSmash>();
		}
	}
}
