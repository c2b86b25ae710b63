using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_CounterAttack : SKState<Enemy_Dos_BossMode>
{
    public override void begin()
    {
        base.begin();

        // Chosen after an evade. An immobilized or near target (closer than
        // counterAttackNearDistance) gets melee; otherwise radial pins come with
        // counterAttackThrowPinsProbability.
        Entity target = _context.currentTarget;
        if (target == null)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
            return;
        }

        if (target.isImmobilize)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_MeleeAttack>();
            return;
        }

        Vector3 distanceToTarget = target.transform.position - _context.transform.position;
        distanceToTarget.y = 0;

        if (distanceToTarget.sqrMagnitude < Mathf.Pow(_context.counterAttackNearDistance, 2))
        {
            _context.stateMachine.changeState<Enemy_Dos_State_MeleeAttack>();
            return;
        }

        // Choose attack state.
        if (Random.value < _context.counterAttackThrowPinsProbability)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_ThrowPinsRadial>();
        }
        else
        {
            _context.stateMachine.changeState<Enemy_Dos_State_MeleeAttack>();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
