/*
 * Pass-through state that forwards on its first update: to Patrol when a patrol mover with a path
 * exists, otherwise to Idle.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeSoldierState_Standby : SKState<EnemyCodeSoldier>
{
    public EnemyCodeSoldierState_Standby()
    {}

    public override void update(float deltaTime)
    {
        if (_context.patrolMover != null && _context.patrolMover.path != null) {
            _context.stateMachine.changeState<EnemyCodeSoldierState_Patrol>();
        }
        else {
            _context.stateMachine.changeState<EnemyCodeSoldierState_Idle>();
        }
    }
}
