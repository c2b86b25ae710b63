/*
 * Dispatches on its first update, going to Patrol when patrolMover has a path and to Idle
 * otherwise.
 */
using UnityEngine;

public class EnemyCodeDroid_Standby : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    public override void update(float deltaTime)
    {
        if (_context.patrolMover != null && _context.patrolMover.path != null)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Patrol>();
        }
        else
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Idle>();
        }
    }
}
