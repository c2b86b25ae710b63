/*
 * Beam attack state: beam weapons stay on from begin to end while the walker turns toward the
 * target. After beamActivationDuration seconds it returns to Idle, or at once if the target is
 * lost. Each frame every beam weapon turns gradually toward a desired rotation, so the beams sweep
 * rather than snap.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeAssaultWalker_ShootBeam : SKState<EnemyCodeAssaultWalker>
{
    private float lastActivationTime;

    public override void begin()
    {
        base.begin();
        lastActivationTime = Time.time;
        _context.ToggleBeamWeapons(true);
    }

    public override void end()
    {
        base.end();
        _context.ToggleBeamWeapons(false);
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

        for (int i=0; i < _context.beamWeapons.Length; i++)
        {
            ProjectileWeapon weapon = _context.beamWeapons[i];
            Vector3 beamDirection = new Vector3();
            Quaternion beamRotation = Quaternion.identity;
            
            // Weapons aim from their own firingPoint at the target only when the body is within
            // beamAimAngleRange; otherwise they line up with the walker's forward.
            if (angle < _context.beamAimAngleRange)
            {
                beamDirection = currentTarget.transform.position -
                    weapon.firingPoint.position;
                beamRotation = Quaternion.LookRotation(beamDirection);
            }
            else
            {
                beamRotation = Quaternion.LookRotation(_context.transform.forward);
            }

            // The Lerp factor is beamAimSpeed × deltaTime: with a speed of 5 at 60 fps, about 8%
            // of the remaining angle closes each frame.
            weapon.transform.rotation = Quaternion.Lerp(weapon.transform.rotation,
                beamRotation, _context.beamAimSpeed * GameTime.deltaTime);
        }
        
        if (Time.time - lastActivationTime > _context.beamActivationDuration)
        {
            ExitState();
        }
    }
}
