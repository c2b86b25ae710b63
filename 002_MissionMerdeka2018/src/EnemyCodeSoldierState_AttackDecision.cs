/*
 * Goes back to Seek whenever the target is missing or out of line of sight; otherwise this state
 * does nothing.
 */
using Prime31.StateKit;

public class EnemyCodeSoldierState_AttackDecision : SKState<EnemyCodeSoldier>
{
	public override void update(float deltaTime)
	{
		Entity target = _context.currentTarget;

		if(target == null || !_context.IsTargetInLineOfSight(target.transform))
		{
			_context.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}
	}
}
