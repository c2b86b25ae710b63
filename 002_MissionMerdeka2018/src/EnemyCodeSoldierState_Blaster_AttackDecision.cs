/*
 * With a visible target, goes straight to the blaster shoot state without any range check;
 * otherwise returns to Seek.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldierState_Blaster_AttackDecision : EnemyCodeSoldierState_AttackDecision
{
    public override void update(float deltaTime)
    {
        var target = _context.currentTarget;

        if (target == null || !_context.IsTargetInLineOfSight(target.transform))
        {
            _context.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
            return;
        }
        
        _context.stateMachine.changeState<EnemyCodeSoldierState_Blaster_Shoot>();
    }
}
