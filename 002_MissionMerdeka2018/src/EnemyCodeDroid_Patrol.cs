/*
 * Walks by pathfinding to the patrol waypoint nearest the droid, then follows patrolMover's
 * current waypoint each frame. patrolMover.UpdatMover runs on every grounded frame, even during
 * the approach. While patrolMover.isIdle, or with nothing to follow, speed and velocity are zeroed
 * at once instead of dragging.
 */
using UnityEngine;

public class EnemyCodeDroid_Patrol : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    private Transform nearestWaypoint;
    private bool reachedNearestWaypoint;
    /// <summary>
    /// Fixed horizontal radius of 1 unit, separate from the droid's reachIdlePositionDistance.
    /// </summary>
    private float reachedNearestWaypointDistance = 1f;

    public override void begin()
    {
        base.begin();

        // Must run before GetCurrentWaypoint so the approach targets the nearest waypoint.
        _context.patrolMover.SetNearestWaypointAsCurrent();

        nearestWaypoint = _context.patrolMover.GetCurrentWaypoint();
        
        reachedNearestWaypoint = IsNearestWaypointReached();

        if (!reachedNearestWaypoint)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, nearestWaypoint.position);
        }
    }

    public bool IsNearestWaypointReached()
    {
        Vector3 direction = nearestWaypoint.position - _context.transform.position;
        direction.y = 0;

        return direction.sqrMagnitude < Mathf.Pow(reachedNearestWaypointDistance, 2);
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded && !_context.isGrounded)
        {
            return;
        }

        bool seekPatrolWaypoint = false;
        Vector3 seekPosition = new Vector3();

        _context.patrolMover.UpdatMover();

        if (!reachedNearestWaypoint)
        {
            // Once true, this stays true for the rest of the visit; begin recomputes it.
            reachedNearestWaypoint = IsNearestWaypointReached();
        }

        // a waypoint is reached after patrol mover updated, return current waypoint
        if (reachedNearestWaypoint)
        {
            // From here the target is whatever waypoint patrolMover is on after the UpdatMover
            // call above.
            Transform currentWaypoint = _context.patrolMover.GetCurrentWaypoint();
            seekPosition = currentWaypoint.position;
            seekPatrolWaypoint = true;
        }
        else if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            seekPosition = _context.pathfinderMover.GetCurrentWaypoint();

            seekPatrolWaypoint = true;
        }

        // isIdle halts the approach walk too, not only the patrol itself.
        if (seekPatrolWaypoint && !_context.patrolMover.isIdle)
        {
            _context.LookAt(seekPosition, true);

            _context.movementSpeed = _context.walkSpeed;
            _context.accel = _context.walkAccel;

            Vector3 direction = new Vector3();

            if (_context.velocityFollowTarget)
            {
                direction = seekPosition - _context.transform.position;
                direction.y = 0;
                direction.Normalize();
            }
            else
            {
                direction = _context.transform.forward;
            }

            _context.velocity += (direction * _context.accel) * deltaTime;
        }
        else
        {
            // Hard stop, unlike the drag other states rely on.
            _context.movementSpeed = 0f;
            _context.velocity = Vector3.zero;
        }
    }
}
