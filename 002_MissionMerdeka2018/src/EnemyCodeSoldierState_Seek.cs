/*
 * Seek state of the code soldier's state machine. Each update it picks a seek position: the
 * current target with random jitter, or the last known target position once. It re-requests a path
 * on an interval, steers along the waypoints and advances several timers. It moves to
 * AttackDecision when a visible target is in horizontal attack range and the soldier has an attack
 * decision, and to Standby after idling too long, getting stuck, or being told to stop seeking.
 * All timers reset in begin.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeSoldierState_Seek : SKState<EnemyCodeSoldier>
{
    public float maxDistanceConsideredAsMovementStuck = 0.05f;
    public float elapsedMovementStuckTimeToExit = 1f;
    public float elapsedStopSeekingTimeToExit = 0.2f;

    private float lastSeekPathTime;
    private float elapsedIdleTime;
    private float elapsedTargetLostTime;
    private bool seekLastTargetPosition;

    private float elapsedTimeWhenMovementStuck;
    private float elapsedTimeWhenStopSeeking;
    private Vector3 previousPosition;

    private Transform contextTransform;

    public override void begin()
    {
        base.begin();
        // Setting this to -1 makes the first elapsed check Time.time + 1, so a path is requested
        // at once unless seekPathInterval is larger than that.
        lastSeekPathTime = -1;
        elapsedIdleTime = 0;
        elapsedTargetLostTime = 0;
        seekLastTargetPosition = false;

        elapsedTimeWhenMovementStuck = 0;
        elapsedTimeWhenStopSeeking = 0;
        contextTransform = _context.transform;
        previousPosition = contextTransform.position;
    }

    public override void update(float deltaTime)
    {
        // A grounded-only soldier that is airborne skips the whole update, so no timer advances.
        if (_context.shouldStayGrounded && !_context.isGrounded) {
            return;
        }

        if (_context.shouldStopSeekingForAWhile) {
            StopSeeking();
            return;
        }

        Entity target = _context.currentTarget;
        bool hasSeekPosition = false;
        bool idleUpdated = false;
        Vector3 seekPosition = new Vector3();

        if (target == null) {
            if (_context.lastTargetPosition.HasValue) {
                // The last known position is sought only on the first frame without a target;
                // later frames wait for that path to finish and then count idle time.
                if (!seekLastTargetPosition) {
                    seekLastTargetPosition = true;
                    seekPosition = _context.lastTargetPosition.Value;
                    hasSeekPosition = true;
                }
                else {
                    if (!_context.pathfinderMover.HasPath()) {
                        UpdateIdle(deltaTime);
                        idleUpdated = true;
                    }
                }
            }
            else {
                UpdateIdle(deltaTime);
                idleUpdated = true;
            }
        }

        // This is a separate check rather than an else, because LostCurrentTarget below can clear
        // the context target while the local copy stays set for this frame.
        if (target != null) {
            seekPosition = target.transform.position;

            // Each axis gets up to ±seekPositionRandomOffset of jitter, but it only takes effect
            // when a new path is requested.
            seekPosition.x += Random.Range(-1f, 1f) * _context.seekPositionRandomOffset;
            seekPosition.z += Random.Range(-1f, 1f) * _context.seekPositionRandomOffset;
            hasSeekPosition = true;

            if (_context.IsTargetInLineOfSight(target.transform)) {
                if (_context.hasAttackDecision) {
                    // The lost timer resets only on this branch, that is, when the target is in
                    // sight and an attack decision exists.
                    elapsedTargetLostTime = 0;
                    Vector3 deltaDistance = target.transform.position - contextTransform.position;
                    deltaDistance.y = 0;
                    float attackRange = _context.GetAttackRange();
                    // Compares horizontal distances squared. With range 3, the limit is 9, so a
                    // target offset by (2, 5, 2) gives 8 and triggers an attack whatever its
                    // height.
                    if (deltaDistance.sqrMagnitude < Mathf.Pow(attackRange, 2)) {
                        _context.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();
                        return;
                    }
                }
            }
            else {
                elapsedTargetLostTime += deltaTime;
                // After seekTargetLostIdleDuration seconds out of sight the target is dropped, and
                // later updates take the no-target path.
                if (elapsedTargetLostTime > _context.seekTargetLostIdleDuration) {
                    _context.LostCurrentTarget();
                }
            }
        }

        if (_context.shouldMoveToSeekPosition) {
            bool hasNextPathWaypoint = false;
            Vector3 nextPathWaypoint = new Vector3();

            // Check if it's time to retry seeking path
            if (hasSeekPosition && Time.time - lastSeekPathTime > _context.seekPathInterval) {
                // The old path is cancelled first so the mover follows only the newest request.
                _context.pathfinderMover.CancelCurrentPath();
                _context.pathfinderMover.SeekPath(contextTransform.position, seekPosition);
                lastSeekPathTime = Time.time;
            }

            // Update current path
            if (_context.pathfinderMover.HasPath()) {
                _context.pathfinderMover.UpdateMover();

                // At the path end, idle time counts only without a target; with a target the
                // soldier just stops steering until the next path.
                if (_context.pathfinderMover.reachedPathEnd) {
                    if (target == null) {
                        UpdateIdle(deltaTime);
                    }
                }
                else {
                    nextPathWaypoint = _context.pathfinderMover.GetCurrentWaypoint();
                    hasNextPathWaypoint = true;
                }
            }

            // Update Movement
            if (hasNextPathWaypoint) {
                // Steering along a waypoint counts as activity, so the idle timer restarts.
                elapsedIdleTime = 0;
                _context.UpdateVelocityTowards(nextPathWaypoint, _context.runAccel, _context.runSpeed);
            }

            // Stuck checking runs only in this moving mode, where not moving means blocked rather
            // than holding position.
            CheckMovementStuck();
        }
        else {
            if (target != null) {
                // In non-moving mode the soldier faces the target and stands still without
                // counting idle time.
                _context.LookAt(target.transform.position, true);
                _context.movementSpeed = 0;
                elapsedIdleTime = 0;
            }
            else if (!idleUpdated) {
                UpdateIdle(deltaTime);
            }
        }
    }

    private void UpdateIdle(float deltaTime)
    {
        _context.movementSpeed = 0;
        elapsedIdleTime += deltaTime;
        // After seekTargetLostIdleDuration seconds of idling, the target is dropped and the
        // soldier goes to Standby.
        if (elapsedIdleTime > _context.seekTargetLostIdleDuration) {
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeSoldierState_Standby>();
            return;
        }
    }

    private void CheckMovementStuck()
    {
        // Check if stuck
        Vector3 currentPosition = contextTransform.position;
        // Uses squared distance: 0.05 gives 0.0025, so moving less than 0.05 units in a frame for
        // more than elapsedMovementStuckTimeToExit seconds in a row ends the seek.
        if ((currentPosition - previousPosition).sqrMagnitude < Mathf.Pow(maxDistanceConsideredAsMovementStuck, 2)) {
            elapsedTimeWhenMovementStuck += GameTime.deltaTime;
        }
        else {
            elapsedTimeWhenMovementStuck = 0;
        }

        if (elapsedTimeWhenMovementStuck > elapsedMovementStuckTimeToExit) {
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeSoldierState_Standby>();
        }

        // Storing the position every call makes the check compare consecutive frames.
        previousPosition = currentPosition;
    }

    private void StopSeeking()
    {
        _context.movementSpeed = 0;

        // The soldier holds still for elapsedStopSeekingTimeToExit seconds, then drops its target,
        // goes to Standby and clears the request flag so the next seek is not stopped at once.
        elapsedTimeWhenStopSeeking += GameTime.deltaTime;
        if (elapsedTimeWhenStopSeeking > elapsedStopSeekingTimeToExit) {
            elapsedTimeWhenStopSeeking = 0;
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeSoldierState_Standby>();
            _context.shouldStopSeekingForAWhile = false;
        }
    }
}
