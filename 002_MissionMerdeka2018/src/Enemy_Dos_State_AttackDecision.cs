using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_AttackDecision : SKState<Enemy_Dos_BossMode>
{
    public override void begin()
    {
        base.begin();

        // Without a target, fall back to Standby instead of picking an attack.
        Entity target = _context.currentTarget;
        if (target == null)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
            return;
        }

        Vector3 distanceToTarget = target.transform.position - _context.transform.position;
        distanceToTarget.y = 0;

        // Beyond pursueAttackDistanceMin on the ground plane, it always chooses melee. Closer in,
        // it chooses melee 50% of the time and each pin throw 25%.
        if (distanceToTarget.sqrMagnitude > Mathf.Pow(_context.pursueAttackDistanceMin, 2))
        {
            _context.StartAttackStandby(typeof(Enemy_Dos_State_MeleeAttack));
            return;
        }

        if (Random.value > 0.5f)
        {
            if (Random.value > 0.5f)
            {
                _context.StartAttackStandby(typeof(Enemy_Dos_State_ThrowPinsLinear));
            }
            else
            {
                _context.StartAttackStandby(typeof(Enemy_Dos_State_ThrowPinsRadial));
            }
        }
        else
        {
            _context.StartAttackStandby(typeof(Enemy_Dos_State_MeleeAttack));
        }
    }

    public override void update(float deltaTime)
    {
    }
}
