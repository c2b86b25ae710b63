/*
 * Sends the mercenary to the inspectPosition set before entry, in three phases: it turns toward
 * the spot for the suspicion time, walks the found path until within the arrived distance, then
 * watches the spot for the observation time. Each failure or timeout switches to Standby, and end
 * clears inspectPosition and flags the alert level for reset.
 */
using DG.Tweening;
using Prime31;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Inspect : SKState<EnemyCodeMercenary> {
    private float elapsedSuspectIdleTime;
    private float elapsedInspectMovementTime;
    private bool reachedInspectionPosition;
    private float elapsedInspectIdleTime;

    public override void begin() {
        base.begin();

        // Exit if not valid
        if (!_context.inspectPosition.HasValue) { Exit(); return; }
        // Exit if blocked
        if (_context.IsBlockedByObstacle(_context.inspectPosition.Value)) { Exit(); return; }

        // Variables
        elapsedSuspectIdleTime = 0;
        elapsedInspectMovementTime = 0;
        elapsedInspectIdleTime = 0;
        // If it is already within range at entry, the suspicion and walk phases are skipped and
        // observation starts on the first grounded update.
        reachedInspectionPosition = IsInspectionPositionReached();

        // Pathfind
        _context.StopVelocity();
        // Zeroes leftover velocity so the suspicion time is spent standing still.
        _context.pathfinderMover.SeekPath(_context.transform.position, _context.inspectPosition.Value);

        // Animator
        _context.ToggleAlertIcon(true);
        _context.animationController.ToggleAlertState(true);
    }

    public override void update(float deltaTime) {
        // While airborne no timer advances, so every phase counts only grounded frames.
        if (_context.shouldStayGrounded && !_context.isGrounded) {
            return;
        }

        // Start looking towards the place..
        if (!reachedInspectionPosition && elapsedSuspectIdleTime < _context.inspectSuspicionDuration) {
            elapsedSuspectIdleTime += deltaTime;
            _context.LookAt(_context.inspectPosition.Value, true);
            return;
        }

        // We want to approach the possible location that triggers the alert
        if (!reachedInspectionPosition) {
            // Invalid exit
            if (!_context.pathfinderMover.HasPath()) {
                // Without a path there is nothing to follow, so the state gives up.
                Exit();
                return;
            }

            // Perform Pathfind
            reachedInspectionPosition = IsInspectionPositionReached();
            if (reachedInspectionPosition) {
                _context.StopVelocity();
            } else {
                _context.pathfinderMover.UpdateMover();
                Vector3 nextPosition = _context.pathfinderMover.GetCurrentWaypoint();
                _context.UpdateVelocityTowards(nextPosition, _context.walkAccel, _context.walkSpeed);

                // Move while looking at it!
                elapsedInspectMovementTime += deltaTime;
                // With inspectMovementDurationMax at 10 and 0.02 s frames, the walk is abandoned
                // after about 500 moving frames even if the spot is never reached.
                if (elapsedInspectMovementTime > _context.inspectMovementDurationMax) {
                    Exit();
                    return;
                }
            }
            return;
        }

        // Observation time..
        if (elapsedInspectIdleTime < _context.inspectObservationDuration) {
            elapsedInspectIdleTime += deltaTime;
            _context.LookAt(_context.inspectPosition.Value, true);
            return;
        }

        Exit();
    }

    /// <summary>
    /// Compares squared flat distance and ignores height: with inspectPositionArrivedDistance at
    /// 1.5, an offset of (1, 5, 1) gives 2 &lt; 2.25 and counts as reached.
    /// </summary>
    private bool IsInspectionPositionReached() {
        Vector3 distance = _context.inspectPosition.Value - _context.transform.position;
        distance.y = 0; // We need to remove effects causes by different height level
        float sqrDistance = distance.sqrMagnitude;
        return (sqrDistance < Mathf.Pow(_context.inspectPositionArrivedDistance, 2));
    }

    public override void end() {
        base.end();
        _context.CancelInspect();
        _context.animationController.readyToResetAlertLevel = true;
    }
    

    private void Exit() {
        _context.stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
    }
}
