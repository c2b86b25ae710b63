/*
 * Picks the machine-gun soldier's next state on each update. With no current target, or no line of
 * sight to it, it goes to Seek; otherwise it goes straight to the Shoot state.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldierState_MachineGun_AttackDecision : EnemyCodeSoldierState_AttackDecision
{
	public override void update(float deltaTime)
	{
		Entity target = _context.currentTarget;

		if (target == null || !_context.IsTargetInLineOfSight(target.transform))
		{
			_context.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		_context.stateMachine.changeState<EnemyCodeSoldierState_MachineGun_Shoot>();
	}
}
