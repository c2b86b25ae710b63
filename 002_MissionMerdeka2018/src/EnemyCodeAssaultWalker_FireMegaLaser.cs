/*
 * Mega-laser state: the walker keeps turning toward the target, switches the laser on once facing
 * within laserAimAngleRange, and tilts the laser toward the target each frame. It returns to Idle
 * once laserActivationDuration has passed since the laser's own lastActivationTime, or at once if
 * the target is lost. Its end switches the laser off.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeAssaultWalker_FireMegaLaser : SKState<EnemyCodeAssaultWalker>
{
    public override void begin()
    {
        base.begin();
    }

    public override void end()
    {
        base.end();
        _context.DeactivateMegaLaser();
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
        bool rotateInPlace = false;

        if (!_context.megaLaser.isActivated)
        {
            if (angle < _context.laserAimAngleRange)
            {
                _context.ActivateMegaLaser();
            }
        }

        // While still more than minAngleForWalkAnimation off target, the walker creeps forward at
        // forwardSpeedWhileRotateInPlace with the walk animation; once lined up it stands still.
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

        Vector3 megaLaserDirection = currentTarget.transform.position -
            _context.megaLaser.transform.position;
        // Projecting onto the plane whose normal is the walker's right axis removes the sideways
        // offset, so the laser only pitches up or down in the walker's facing plane while the
        // body's turn handles yaw.
        megaLaserDirection = Vector3.ProjectOnPlane(megaLaserDirection, _context.transform.right);
        Quaternion rot = Quaternion.LookRotation(megaLaserDirection);
        _context.megaLaser.transform.rotation = Quaternion.Lerp(_context.megaLaser.transform.rotation,
                rot,
                _context.laserAimSpeed * deltaTime);

        if (rotateInPlace)
        {
            _context.megaLaser.transform.rotation = rot;
        }

        if (_context.megaLaser.isActivated)
        {
            if (Time.time - _context.megaLaser.lastActivationTime >
                _context.laserActivationDuration)
            {
                _context.DeactivateMegaLaser();
                ExitState();
            }
        }
    }
}
