/*
 * Missile state: missile weapons are switched on in begin and off in end. For
 * missileActivationDuration seconds of Time.time, the walker turns toward the target and the
 * missiles get its transform each frame. It then returns to Idle, or at once if the target is
 * lost.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeAssaultWalker_LaunchMissile : SKState<EnemyCodeAssaultWalker>
{
    private float lastActivationTime;

    public override void begin()
    {
        base.begin();
        // The timer starts when the state is entered, so each entry from Idle runs the full
        // duration again.
        lastActivationTime = Time.time;
        _context.ToggleMissileWeapons(true);
    }

    public override void end()
    {
        base.end();
        _context.ToggleMissileWeapons(false);
    }

    private void ExitState()
    {
        _context.stateMachine.changeState<EnemyCodeAssaultWalker_Idle>();
    }

    public override void update(float deltaTime)
    {
        Entity currentTarget = _context.currentTarget;

        if (currentTarget == null)
        {
            ExitState();
            return;
        }

        _context.LookAt(currentTarget.transform.position, true);
        Vector3 direction = currentTarget.transform.position - _context.transform.position;
        direction.y = 0f;
        float angle = Vector3.Angle(_context.transform.forward, direction);
        
        // The walker walks forward at forwardSpeedWhileRotateInPlace while more than
        // minAngleForWalkAnimation off target, and stands still once lined up.
        if (angle > _context.minAngleForWalkAnimation)
        {
            _context.velocity = _context.transform.forward * _context.forwardSpeedWhileRotateInPlace;
            _context.animationController.StartWalking(1f);
            _context.ToggleGroundSparks(true);
        }
        else
        {
            _context.velocity = Vector3.zero;
            _context.animationController.StopWalking();
            _context.ToggleGroundSparks(false);
        }

        _context.SetMissileWeaponsTarget(currentTarget.transform);
        
        if (Time.time - lastActivationTime > _context.missileActivationDuration)
        {
            ExitState();
        }
    }
}
