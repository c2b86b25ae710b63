/*
 * Idle state: the soldier walks back to its start position, then turns to its start rotation with
 * a tween. begin captures the start pose and requests a path only when the soldier is out of
 * range. Once the soldier arrives, the reached flag stays set until the next begin. end kills the
 * rotation tween so that it does not keep turning the soldier in a later state.
 */
using DG;
using DG.Tweening;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldierState_Idle : SKState<EnemyCodeSoldier>
{
	private Vector3 idlePosition;
	private Quaternion idleRotation;

	private bool reachedIdlePosition;

	private Tween idleRotationTween;

	public override void begin()
	{
		base.begin();

		idlePosition = _context.startPosition;
		idleRotation = _context.startRotation;

		reachedIdlePosition = ReachedIdlePosition();

		if(!reachedIdlePosition)
		{
			_context.pathfinderMover.SeekPath(_context.transform.position, idlePosition);
		}
	}

	public override void end()
	{
		base.end();

		if(idleRotationTween != null)
		{
			idleRotationTween.Kill();
			idleRotationTween = null;
		}
	}

	private bool ReachedIdlePosition()
	{
		Vector3 distance = idlePosition - _context.transform.position;
		distance.y = 0;

		// The check is horizontal only: with an arrival distance of 1, an offset of (0.6, 5, 0.6)
		// drops its y to give 0.72, which is under 1, so the soldier has arrived.
		return distance.sqrMagnitude < Mathf.Pow(_context.standbyPositionArrivedDistance, 2);
	}

	public override void update(float deltaTime)
	{
		if(!reachedIdlePosition)
		{
			reachedIdlePosition = ReachedIdlePosition();
		}

		if(reachedIdlePosition)
		{
			_context.movementSpeed = 0;

			if(idleRotationTween == null)
			{
				// The tween is created only once per visit, because the field stays non-null until
				// end clears it.
				idleRotationTween = _context.transform.DORotateQuaternion(idleRotation, _context.standbyRotationTweenDuration);
			}
		}
		else if(!reachedIdlePosition)
		{
			// The fallback is the start position itself whenever there is no path or its end has
			// been reached.
			Vector3 waypoint = _context.startPosition;

			if(_context.pathfinderMover.HasPath())
			{
				_context.pathfinderMover.UpdateMover();

				if(!_context.pathfinderMover.reachedPathEnd)
				{
					waypoint = _context.pathfinderMover.GetCurrentWaypoint();
				}
			}

			_context.LookAt(waypoint, true);

			_context.movementSpeed = _context.walkSpeed;
			_context.accel = _context.walkAccel;

			Vector3 direction = new Vector3();

			if(_context.velocityFollowTarget)
			{
				direction = waypoint - _context.transform.position;
				direction.y = 0;
				direction.Normalize();
			}
			else
			{
				direction = _context.transform.forward;
			}

			_context.velocity += direction * _context.accel * deltaTime;
		}
	}		 
}
