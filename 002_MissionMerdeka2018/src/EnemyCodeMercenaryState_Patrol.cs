using Prime31;
using Prime31.StateKit;
using UnityEngine;

// Note: This patrol script is not the same custom character patrol which uses rigidbody
// This script use Pathfinder, which is much stabler compared to the other.
public class EnemyCodeMercenaryState_Patrol : SKState<EnemyCodeMercenary> {

    private Transform nearestWaypoint;
    private bool reachedNearestWaypoint;
    private float reachedNearestWaypointDistance = 1f;

    public override void begin() {
        base.begin();

        // Find nearest waypoints, we want to start path towards the nearest waypoints first.
        _context.patrolMover.SetNearestWaypointAsCurrent();
        // Patrolling starts from the nearest waypoint, reached by a path first, then follows the
        // WaypointMover route.
        nearestWaypoint = _context.patrolMover.GetCurrentWaypoint();
        reachedNearestWaypoint = IsNearestWaypointReached();

        if (!reachedNearestWaypoint) {
            _context.pathfinderMover.SeekPath(_context.transform.position, nearestWaypoint.position);
        }

        if (_context.invisible) {
            _context.BeInvisible(false);
        }
    }

    public bool IsNearestWaypointReached() {
        Vector3 direction = nearestWaypoint.position - _context.transform.position;
        direction.y = 0; // remove effect caused by different height level
        float sqrDistance = direction.sqrMagnitude;
        return sqrDistance < Mathf.Pow(reachedNearestWaypointDistance, 2);
    }

    public override void update(float deltaTime) {
        if (_context.shouldStayGrounded && !_context.isGrounded) {
            return;
        }

        bool looking = false;
        Vector3 lookingPosition = new Vector3();

        // Starting from nearest waypoints
        _context.patrolMover.UpdatMover();

        if (!reachedNearestWaypoint) {
            reachedNearestWaypoint = IsNearestWaypointReached();
        }

        if (reachedNearestWaypoint) {
            // Move towards next waypoints
            Transform waypoint = _context.patrolMover.GetCurrentWaypoint();
            lookingPosition = waypoint.position;
            looking = true;
        } else if (_context.pathfinderMover.HasPath()) {
            // Travel towards nearest waypoint 
            _context.pathfinderMover.UpdateMover();
            lookingPosition = _context.pathfinderMover.GetCurrentWaypoint();
            looking = true;
        }

        // Movement
        if (looking && !_context.patrolMover.isIdle && !_context.patrolMover.reachedEnd) {
            // Look
            _context.LookAt(lookingPosition, true);
            _context.movementSpeed = _context.walkSpeed;
            _context.accel = _context.walkAccel;

            // Move
            Vector3 direction = new Vector3();
            if (_context.velocityFollowTarget) {
                direction = lookingPosition - _context.transform.position;
                direction.y = 0;
                direction.Normalize();
            } else {
                direction = _context.transform.forward;
            }
            _context.velocity += direction * _context.accel * deltaTime;
        } else {
            _context.movementSpeed = 0;
            _context.velocity = Vector3.zero;
        }
    }
}
