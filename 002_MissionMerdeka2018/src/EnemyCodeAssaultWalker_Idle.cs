/*
 * Pause state between walker attacks. After idleDuratioRange seconds it picks the next state: a
 * charge when the target is beyond farAttackRange, and otherwise beam, mega laser or missiles at
 * random. With no target it keeps waiting.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeAssaultWalker_Idle : SKState<EnemyCodeAssaultWalker>
{
    private float idleDuration;

    public override void begin()
    {
        base.begin();
        idleDuration = _context.idleDuratioRange;
    }

    public override void update(float deltaTime)
    {
        // The countdown keeps running below zero, so once it has expired, a target that appears
        // later is acted on in the same frame.
        idleDuration -= deltaTime;

        if (idleDuration > 0f)
        {
            return;
        }

        Entity currentTarget = _context.currentTarget;

        if (currentTarget == null)
        {
            return;
        }

        Vector3 direction = currentTarget.transform.position - _context.transform.position;
        direction.y = 0f;
        float distanceSqr = direction.sqrMagnitude;
        
        if (distanceSqr > Mathf.Pow(_context.farAttackRange, 2))
        {
            _context.stateMachine.changeState<EnemyCodeAssaultWalker_Charge>();
        }
        else
        {
            // ChooseProbability returns an index into the three weights; 0 selects the beam, 1 the
            // mega laser, and any other value launches missiles.
            int nextAction = RandomHelper.ChooseProbability(
                _context.shootBeamProbability,
                _context.fireMegaLaserProbility,
                _context.launchMissileProbility);

            if (nextAction == 0)
            {
                _context.stateMachine.changeState<EnemyCodeAssaultWalker_ShootBeam>();
            }
            else if (nextAction == 1)
            {
                _context.stateMachine.changeState<EnemyCodeAssaultWalker_FireMegaLaser>();
            }
            else
            {
                _context.stateMachine.changeState<EnemyCodeAssaultWalker_LaunchMissile>();
            }
        }
    }
}
