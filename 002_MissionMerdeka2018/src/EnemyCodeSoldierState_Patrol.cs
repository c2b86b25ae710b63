/*
 * Patrol state: the soldier first uses the pathfinder to reach the patrol route's nearest
 * waypoint, then steers toward whichever waypoint patrolMover holds as current. patrolMover is
 * updated every frame. The soldier moves only while patrolMover is neither idle nor at the end of
 * its route, and that gate also applies during the approach.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeSoldierState_Patrol : SKState<EnemyCodeSoldier>
{
	/// <summary>
	/// A fixed one-unit arrival radius, compared as a squared horizontal distance.
	/// </summary>
	private float reachedNearestWaypointDistance = 1f;

	private Transform nearestWaypoint;
	private bool reachedNearestWaypoint;

	public override void begin()
	{
		base.begin();

		_context.patrolMover.SetNearestWaypointAsCurrent();
		nearestWaypoint = _context.patrolMover.GetCurrentWaypoint();
		reachedNearestWaypoint = IsNearestWaypointReached();

		if(!reachedNearestWaypoint)
		{
			_context.pathfinderMover.SeekPath(_context.transform.position, nearestWaypoint.position);
		}
	}

	public bool IsNearestWaypointReached()
	{
		Vector3 distance = nearestWaypoint.position - _context.transform.position;
		distance.y = 0;

		return distance.sqrMagnitude < Mathf.Pow(reachedNearestWaypointDistance, 2);
	}

	public override void update(float deltaTime)
	{
		if(_context.shouldStayGrounded && !_context.isGrounded)
		{
			return;
		}

		bool hasTarget = false;
		Vector3 target = new Vector3();

		_context.patrolMover.UpdatMover();

		if(!reachedNearestWaypoint)
		{
			reachedNearestWaypoint = IsNearestWaypointReached();
		}

		// Once the nearest waypoint is reached, the flag stays set for the rest of the visit, and
		// the pathfinder is no longer consulted.
		if(reachedNearestWaypoint)
		{
			Transform waypoint = _context.patrolMover.GetCurrentWaypoint();
			target = waypoint.position;
			hasTarget = true;
		}
		else if(_context.pathfinderMover.HasPath())
		{
			_context.pathfinderMover.UpdateMover();
			target = _context.pathfinderMover.GetCurrentWaypoint();
			hasTarget = true;
		}

		if(hasTarget && !_context.patrolMover.isIdle && !_context.patrolMover.reachedEnd)
		{					
			_context.LookAt(target, true);

			_context.movementSpeed = _context.walkSpeed;
			_context.accel = _context.walkAccel;

			Vector3 direction = new Vector3();

			if(_context.velocityFollowTarget)
			{
				direction = target - _context.transform.position;
				direction.y = 0;
				direction.Normalize();
			}
			else
			{
				direction = _context.transform.forward;
			}

			_context.velocity += direction * _context.accel * deltaTime;
		}
		else
		{
			_context.movementSpeed = 0;
			_context.velocity = Vector3.zero;
		}
	}
}
