/*
 * Passes through on its first update: to Patrol when the mercenary has a patrol mover with a path,
 * otherwise to Idle.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Standby : SKState<EnemyCodeMercenary>
{
    public override void update(float deltaTime)
    {
        if (_context.patrolMover != null && _context.patrolMover.path != null)
        {
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Patrol>();
        }
        else
        {
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Idle>();
        }
    }
}
