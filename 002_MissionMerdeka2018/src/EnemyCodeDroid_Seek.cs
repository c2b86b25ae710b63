/*
 * Chases currentTarget by pathfinding at run speed, re-planning at most every seekPathInterval
 * seconds. It hands over to AttackDecision when the target is in line of sight and within
 * GetAttackRange. A target out of sight longer than lostTargetDuration is dropped. With no target,
 * the droid paths once to lastTargetPosition if one is known, and after targetLostIdleDuration of
 * standing idle it returns to Standby. The shouldStopSeekingForAWhile flag overrides all of this.
 */
using UnityEngine;

/// <summary>
/// Seek state of EnemyCodeDroid. 
/// AI current performs as detects players using path finding with Seek target position, when target is in Line Of Sight, it chases the target and shoot if the target is within the shootable range.
/// Otherwise keeps chasing the target.
/// </summary>
public class EnemyCodeDroid_Seek : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    /// <summary>
    /// Seconds StopSeeking waits before giving up.
    /// </summary>
    public float elapsedStopSeekingTimeToExit = 0.2f;

    /// <summary>
    /// Set to -1 in begin so the first request is not throttled. At Time.time 0 with interval 0.5,
    /// 0 minus -1 is 1, which exceeds 0.5.
    /// </summary>
    private float lastSeekPathTime;
    private float elapsedIdleTime;
    private float elapsedTargetLostTime;
    /// <summary>
    /// Not reset in begin; StopSeeking zeroes it only when it exits.
    /// </summary>
    private float elapsedTimeWhenStopSeeking;
    /// <summary>
    /// Ensures the last known position is requested only once per visit.
    /// </summary>
    private bool seekLastTargetPosition;

    public override void begin()
    {
        base.begin();

        lastSeekPathTime = -1;
        elapsedIdleTime = 0;
        elapsedTargetLostTime = 0;

        seekLastTargetPosition = false;
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded && !_context.isGrounded)
        {
            return;
        }

        if (_context.shouldStopSeekingForAWhile)
        {
            StopSeeking();
            return;
        }

        Entity target = _context.currentTarget;

        bool seek = false;
        Vector3 seekPosition = new Vector3();

        if (target == null)
        {
            // lastTargetPosition is nullable; a value means a last sighting was recorded.
            if (_context.lastTargetPosition != null)
            {
                if (!seekLastTargetPosition)
                {
                    seekLastTargetPosition = true;
                    seekPosition = _context.lastTargetPosition.Value;
                    seek = true;
                }
                else if (!_context.pathfinderMover.HasPath())
                {
                    // Once the path to the last position is gone, the droid stands and counts idle
                    // time.
                    UpdateIdle(deltaTime);
                }
            }
            else
            {
                UpdateIdle(deltaTime);
            }
        }

        // Uses the local target, so even after LostCurrentTarget below, this frame still seeks its
        // position.
        if (target != null)
        {
            seekPosition = target.transform.position;
            seek = true;

            if (_context.IsTargetInLineOfSight(target.transform))
            {
                elapsedTargetLostTime = 0f;

                Vector3 direction = target.transform.position - _context.transform.position;
                direction.y = 0;

                float attackRange = _context.GetAttackRange();

                // attack decision
                if (direction.sqrMagnitude < Mathf.Pow(attackRange, 2))
                {
                    _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
                    return;
                }
            }
            else
            {
                elapsedTargetLostTime += deltaTime;

                // After the target is dropped, the next frame takes the no-target branch.
                if (elapsedTargetLostTime > _context.lostTargetDuration)
                {
                    _context.LostCurrentTarget();
                }
            }
        }

        // Throttles path requests. Between requests the mover keeps following the previous path.
        if (seek && (Time.time - lastSeekPathTime > _context.seekPathInterval))
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, seekPosition);
            lastSeekPathTime = Time.time;
        }

        bool seekPath = false;
        Vector3 path = new Vector3();

        if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            if (_context.pathfinderMover.reachedPathEnd)
            {
                // With a target, reaching the path end just waits for the next throttled request.
                if (target == null)
                {
                    UpdateIdle(deltaTime);
                }
            }
            else
            {
                path = _context.pathfinderMover.GetCurrentWaypoint();
                seekPath = true;
            }
        }
        
        if (seekPath)
        {
            // Moving along a path resets the idle timer, so only continuous standing counts toward
            // giving up.
            elapsedIdleTime = 0f;

            _context.LookAt(path, true);

            _context.movementSpeed = _context.runSpeed;
            _context.accel = _context.runAccel;

            Vector3 direction = new Vector3();

            if (_context.velocityFollowTarget)
            {
                direction = path - _context.transform.position;
                direction.y = 0;
                direction.Normalize();
            }
            else
            {
                direction = _context.transform.forward;
            }

            _context.velocity += (direction * _context.accel) * deltaTime;
        }
    }

    /// <summary>
    /// Stops the droid and counts idle time. After targetLostIdleDuration it drops the target and
    /// returns to Standby.
    /// </summary>
    private void UpdateIdle(float deltaTime)
    {
        _context.movementSpeed = 0f;

        elapsedIdleTime += deltaTime;

        if (elapsedIdleTime > _context.targetLostIdleDuration)
        {
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeDroid_Standby>();
            return;
        }
    }

    /// <summary>
    /// This give the enemy a chance to cool down and go back to idle status
    /// instead of keep chasing the player, this essentailly apply a delay for 
    /// enemy to stop seeking currently target player
    /// </summary>
    private void StopSeeking()
    {
        // Reads GameTime.deltaTime, the same value Update passes to the state machine.
        _context.movementSpeed = 0f;

        elapsedTimeWhenStopSeeking += GameTime.deltaTime;

        // With the default of 0.2, the droid stands for about 0.2 seconds before dropping the
        // target.
        if (elapsedTimeWhenStopSeeking > elapsedStopSeekingTimeToExit)
        {
            elapsedTimeWhenStopSeeking = 0f;
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeDroid_Standby>();
            _context.shouldStopSeekingForAWhile = false;
        }
    }
}
