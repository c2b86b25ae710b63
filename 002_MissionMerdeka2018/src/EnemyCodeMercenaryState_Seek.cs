/*
 * Seek state for a mercenary enemy. Each update picks a seek position, either the current target
 * with random XZ jitter or, once per entry, the last known target position. It re-requests a path
 * at most once per seekPathInterval, follows waypoints, and hands over to AttackDecision when the
 * target is visible, an attack decision is allowed and the target is within attack range. It drops
 * the target and returns to Standby after idling longer than seekTargetLostIdleDuration, after
 * being stuck, or after a stop-seeking request has held for elapsedStopSeekingTimeToExit. begin
 * resets every timer, so each entry starts fresh, and it makes the mercenary invisible.
 */
using DarkTonic.MasterAudio;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Seek : SKState<EnemyCodeMercenary>
{
    public float maxDistanceConsideredAsMovementStuck = 0.05f;
    public float elapsedMovementStuckTimeToExit = 1f;
    public float elapsedStopSeekingTimeToExit = 0.2f;
    
    protected float lastSeekPathTime;
    protected float elapsedIdleTime;
    protected float elapsedTargetLostTime;
    protected bool seekLastTargetPosition;
    protected float elapsedTimeWhenMovementStuck;
    protected float elapsedTimeWhenStopSeeking;
    protected Vector3 previousPosition;
    protected Transform contextTransform;
    
    public override void begin()
    {
        base.begin();
        // With -1, the first repath check compares Time.time + 1 with seekPathInterval, so a path
        // is normally requested on the first update that has a seek position.
        lastSeekPathTime = -1;
        elapsedIdleTime = 0;
        elapsedTargetLostTime = 0;
        seekLastTargetPosition = false;
        elapsedTimeWhenMovementStuck = 0;
        elapsedTimeWhenStopSeeking = 0;
        
        contextTransform = _context.transform;
        // Seeding this makes the first stuck check measure movement from the entry position.
        previousPosition = contextTransform.position;
        
        if (!_context.invisible)
        {
            _context.BeInvisible(true);
        }
    }

    public override void update(float deltaTime)
    {
        // While airborne, the whole update is skipped, including the stuck and idle timers.
        if (_context.shouldStayGrounded && !_context.isGrounded)
        {
            return;
        }

        // StopSeeking runs every update while the flag is set; the flag is cleared only inside
        // StopSeeking, after its timeout.
        if (_context.shouldStopSeekingForAWhile)
        {
            StopSeeking();
            
            return;
        }
        
        var currentTarget = _context.currentTarget;

        var isThereASeekPosition = false;
        var idleUpdated = false;
        var seekPosition = Vector3.zero;
        
        if (!currentTarget)
        {
            if (_context.lastTargetPosition.HasValue)
            {
                // The last known position is chased once per entry; after that, idle time counts
                // only when the path is used up.
                if (!seekLastTargetPosition)
                {
                    seekLastTargetPosition = true;
                    seekPosition = _context.lastTargetPosition.Value;
                    isThereASeekPosition = true;
                }
                else if (!_context.pathfinderMover.HasPath())
                {
                    UpdateIdle(deltaTime);
                    idleUpdated = true;
                }
            }
            else
            {
                UpdateIdle(deltaTime);
                idleUpdated = true;
            }
        }

        if (currentTarget)
        {
            seekPosition = currentTarget.transform.position;
            // The jitter is redrawn every update but only matters when a repath happens. For
            // example, an offset of 2 moves x and z each by up to 2 units.
            seekPosition.x += Random.Range(-1.0f, 1.0f) * _context.seekPositionRandomOffset;
            seekPosition.z += Random.Range(-1.0f, 1.0f) * _context.seekPositionRandomOffset;
            
            isThereASeekPosition = true;
            
            // The attack check comes before movement, so a switch to AttackDecision ends this
            // update.
            var isAttackDecisionBegin = AttackIfWithinRange(currentTarget, deltaTime);
            if (isAttackDecisionBegin)
            {
                return;
            }
        }

        // A mercenary that should not move faces a present target and keeps its idle timer at
        // zero. Without a target it counts idle, unless that was already done this update.
        if (!_context.shouldMoveToSeekPosition)
        {
            if (currentTarget)
            {
                _context.LookAt(currentTarget.transform.position, true);
                _context.movementSpeed = 0;
                
                elapsedIdleTime = 0;
            }
            else if (!idleUpdated)
            {
                UpdateIdle(deltaTime);
            }
            
            return;
        }

        var thereWaypoint = false;
        var waypoint = Vector3.zero;
        // For example, with a 0.5 s interval a new path is requested at most twice a second; in
        // between the existing path is kept.
        if (isThereASeekPosition && Time.time - lastSeekPathTime > _context.seekPathInterval)
        {
            _context.pathfinderMover.CancelCurrentPath();
            _context.pathfinderMover.SeekPath(contextTransform.position, seekPosition);
            lastSeekPathTime = Time.time;
        }

        if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            // Reaching the path end without a target counts as idle time toward dropping back to
            // Standby.
            if (_context.pathfinderMover.reachedPathEnd)
            {
                if (!currentTarget)
                {
                    UpdateIdle(deltaTime);
                }
            }
            else
            {
                waypoint = _context.pathfinderMover.GetCurrentWaypoint();

                thereWaypoint = true;
            }
        }

        if (thereWaypoint)
        {
            // Moving toward a waypoint resets idle time.
            elapsedIdleTime = 0;

            _context.UpdateVelocityTowards(waypoint, _context.runAccel, _context.runSpeed);
        }
        
        // This also runs when there is no waypoint, so standing still longer than
        // elapsedMovementStuckTimeToExit leads to Standby too.
        CheckMovementStuck();
    }

    private void UpdateIdle(float deltaTime)
    {
        _context.movementSpeed = 0;

        elapsedIdleTime += deltaTime;
        if (elapsedIdleTime > _context.seekTargetLostIdleDuration)
        {
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Standby>();

            return;
        }
    }

    private void CheckMovementStuck()
    {
        var currentPosition = contextTransform.position;
        var squaredDistance = (currentPosition - previousPosition).sqrMagnitude;

        // Squared values avoid a square root: the default 0.05 becomes 0.0025. The timer uses
        // GameTime.deltaTime, not the update's deltaTime.
        if (squaredDistance < Mathf.Pow(maxDistanceConsideredAsMovementStuck, 2))
        {
            elapsedTimeWhenMovementStuck += GameTime.deltaTime;
        }
        else
        {
            elapsedTimeWhenMovementStuck = 0;
        }

        // With the default 1 s, more than one second of moving under 0.05 units per update drops
        // the target.
        if (elapsedTimeWhenMovementStuck > elapsedMovementStuckTimeToExit)
        {
            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
        }

        previousPosition = currentPosition;
    }

    private void StopSeeking()
    {
        _context.movementSpeed = 0;
        // With the default 0.2 s, the mercenary stands still for a little over 0.2 s of GameTime
        // before leaving.
        elapsedTimeWhenStopSeeking += GameTime.deltaTime;

        if (elapsedTimeWhenStopSeeking > elapsedStopSeekingTimeToExit)
        {
            // The timer is zeroed and the flag cleared so the next entry is not cut short.
            elapsedTimeWhenStopSeeking = 0;

            _context.LostCurrentTarget();
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
            _context.shouldStopSeekingForAWhile = false;
        }
    }

    protected virtual bool AttackIfWithinRange(Entity currentTarget, float deltaTime)
    {
        // Out of sight, the lost timer grows; past seekTargetLostIdleDuration the target is
        // dropped, and later updates fall back to the last known position.
        if (_context.IsTargetInLineOfSight(currentTarget.transform))
        {
            if (_context.hasAttackDecision)
            {
                // The lost timer is reset only when an attack decision is allowed, so it keeps its
                // value while the target is seen without one.
                elapsedTargetLostTime = 0;
                
                var direction = currentTarget.transform.position - contextTransform.position;
                // Zeroing y makes the range horizontal. For example, a target 3 units away and 10
                // units above is inside a range of 4, because 9 < 16.
                direction.y = 0;
            
                var range = _context.GetAttackRange();
                if (direction.sqrMagnitude < Mathf.Pow(range, 2))
                {
                    _context.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
                    return true;
                }
            }
        }
        else
        {
            elapsedTargetLostTime += deltaTime;
            
            if (elapsedTargetLostTime > _context.seekTargetLostIdleDuration)
            {
                _context.LostCurrentTarget();
            }
        }

        return false;
    }
}
