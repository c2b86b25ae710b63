/*
 * Scout state: sweeps the turret's rotator between ±scoutAngleRange around the start look
 * direction, waits scoutIdleDuration at each end, and switches to LockOnTarget as soon as a
 * current target exists. Entering ends the shooting animation, sets the scout rotate speed and
 * starts toward the sweep end nearest the current facing, or the far one if reversal is set.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeTurret_Scout : SKState<EnemyCodeTurret>
{
    private bool idle;
    private float elapsedIdleTime;
    private int scoutRotationDirectionSign = 1;

    public override void begin()
    {
        base.begin();
        _context.EndShoot();
        idle = false;
        elapsedIdleTime = 0;
        _context.rotateSpeed = _context.scoutRotateSpeed;

        float minAngle = Mathf.Infinity;
        for (int i = 0; i < 2; ++i) {
            // Maps i = 0 to -1 and i = 1 to +1, the two sweep ends.
            int directionSign = i * 2 - 1;
            Vector3 destinationDirection = Quaternion.AngleAxis(_context.scoutAngleRange * directionSign, Vector3.up) * _context.startLookDirection;
            float angle = Vector3.Angle(_context.GetForwardDirection(), destinationDirection);
            if (angle < minAngle) {
                minAngle = angle;
                scoutRotationDirectionSign = directionSign;
            }
        }

        if (_context.reverseScoutRotateDirection) {
            scoutRotationDirectionSign *= -1;
        }
    }

    public override void update(float deltaTime)
    {
        if (_context.currentTarget != null) {
            _context.stateMachine.changeState<EnemyCodeTurret_LockOnTarget>();
            return;
        }

        // The target check above runs first, so lock-on still happens while the sweep is paused by
        // any of these guards.
        if (!_context.canRotate) {
            return;
        }
        if (!_context.mainRenderer.isVisible) {
            return;
        }
        if (_context.scoutAngleRange <= 0) {
            return;
        }

        if (idle) {
            elapsedIdleTime += deltaTime;
            if (elapsedIdleTime > _context.scoutIdleDuration) {
                idle = false;
                // After the wait, the sweep turns around toward the other end.
                scoutRotationDirectionSign *= -1;
                elapsedIdleTime = 0;
            }
        }

        if (idle) {
            return;
        }

        Vector3 destinationDirection = Quaternion.AngleAxis(_context.scoutAngleRange * scoutRotationDirectionSign, Vector3.up) * _context.startLookDirection;
        Vector3 destinationPosition = _context.transform.position + destinationDirection;
        _context.LookAt(destinationPosition, _context.GetRotator(), _context.freezeRotationY);

        float angle = Vector3.Angle(_context.GetForwardDirection(), destinationDirection);
        // Within 1 degree of the end the turret stops and waits.
        if (angle < 1f) {
            idle = true;
        }
    }
}
