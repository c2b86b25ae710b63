using DG.Tweening;
using Prime31;
using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// Alert walks toward inspectPosition while invisible, switches to Seek as soon as the target is in
/// line of sight, and returns to Standby after lingering too long.
/// </summary>
public class EnemyCodeMercenaryState_Alert : SKState<EnemyCodeMercenary> {

    public Vector3 inspectPosition; // This is the last registered inspection position, where the sound first comes from.
    private bool isPathToInspectPositionStarted;
    private float elapsedIdleTime;

    public override void begin() {
        base.begin();
        _context.movementSpeed = 0;

        isPathToInspectPositionStarted = false;
        elapsedIdleTime = 0;

        // Alert keeps the enemy invisible. Idle and Patrol make it visible again.
        if (!_context.invisible) {
            _context.BeInvisible(true);
        }
    }

    public override void update(float deltaTime) {
        // Nothing updates mid-air, so the idle timer is paused while falling.
        if (_context.shouldStayGrounded && !_context.isGrounded) {
            return;
        }

        if (_context.currentTarget != null) {
            // Currently Spoted Target, check if target is near and we are looking at it
            bool isTargetInLineOfSight = _context.IsTargetInLineOfSight(_context.currentTarget.transform);
            if (isTargetInLineOfSight) {
                _context.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
                return; // Critical! When Character disappear after detected, we need to prevent flick when changing state
                // which will occur if we continue to do the rest of the operation in the update question
            }
        }

        if (!_context.shouldMoveToInspectPositionOnAlert) {
            _context.LookAt(inspectPosition, true);
            UpdateIdle(deltaTime);
            return;
        }


        // The path is requested once per begin. Calling begin again, as OnHurt does, allows a new
        // path.
        if (!isPathToInspectPositionStarted) {
            _context.pathfinderMover.SeekPath(_context.transform.position, inspectPosition);
            isPathToInspectPositionStarted = true;
        }

        // Proceed to investigate the alert position
        if (_context.pathfinderMover.HasPath()) {
            _context.pathfinderMover.UpdateMover();
            if (_context.pathfinderMover.reachedPathEnd) {
                UpdateIdle(deltaTime);
            } else {
                elapsedIdleTime = 0;

                // Move towards where we are going to..
                Vector3 nextDestination = _context.pathfinderMover.GetCurrentWaypoint();
                _context.LookAt(nextDestination, true);
                _context.movementSpeed = _context.walkSpeed;
                _context.accel = _context.walkAccel;
                // Velocity here always follows the facing, whatever velocityFollowTarget is set
                // to.
                _context.velocity += _context.transform.forward * _context.accel * deltaTime;
            }
        }
    }

    private void UpdateIdle(float deltaTime) {
        _context.movementSpeed = 0;
        elapsedIdleTime += deltaTime;
        // Exceed? return back to standby
        if (elapsedIdleTime > _context.seekTargetLostIdleDuration) {
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
            return;
        }
    }
}
