/*
 * Crossbow attack decision: with a target in line of sight the soldier goes straight to shooting,
 * otherwise back to seeking.
 */
using Prime31.StateKit;

public class EnemyCodeBlackSoldierState_Crossbow_AttackDecision : EnemyCodeMercenaryState_AttackDecision
{
	public override void update(float deltaTime)
	{
		var target = _context.currentTarget;
		if (target == null || !_context.IsTargetInLineOfSight(target.transform))
		{
			_context.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			return;
		}

		_context.stateMachine.changeState<EnemyCodeBlackSoldierState_Crossbow_Shoot>();
	}
}
