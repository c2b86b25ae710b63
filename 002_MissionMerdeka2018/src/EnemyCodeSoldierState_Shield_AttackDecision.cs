/*
 * Picks the shield soldier's next state on each update. With no current target, or no line of
 * sight to it, it goes to Seek; otherwise it goes to Guard.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldierState_Shield_AttackDecision : EnemyCodeSoldierState_AttackDecision
{
	public override void update(float deltaTime)
	{
		Entity target = _context.currentTarget;

		if (target == null || !_context.IsTargetInLineOfSight(target.transform))
		{
			_context.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		_context.stateMachine.changeState<EnemyCodeSoldierState_Shield_Guard>();
	}
}
