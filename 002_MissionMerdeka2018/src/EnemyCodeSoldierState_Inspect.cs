/*
 * Inspect state, in three phases. First the soldier stands and looks at inspectPosition for
 * inspectSuspicionDuration. Next it walks the path, giving up when there is no path or when
 * walking exceeds inspectMovementDurationMax. Last it watches the spot for
 * inspectObservationDuration and then returns to Standby. begin leaves at once when the position
 * is missing or blocked, and end clears the position through CancelInspect.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeSoldierState_Inspect : SKState<EnemyCodeSoldier>
{
	private float elapsedSuspectIdleTime;
	private float elapsedInspectMovementTime;

	private bool reachedInspectionPosition;

	private float elapsedInspectIdleTime;

	public override void begin()
	{
		base.begin();

		if(_context.inspectPosition == null)
		{
			Exit();
			return;
		}

		if(_context.IsBlockedByObstacle(_context.inspectPosition.Value))
		{
			Exit();
			return;
		}

		elapsedSuspectIdleTime = 0;
		elapsedInspectMovementTime = 0;
		elapsedInspectIdleTime = 0;

		// A soldier already within range skips both suspicion and walking and goes straight to
		// observation.
		reachedInspectionPosition = IsInspectionPositionReached();

		_context.StopVelocity();

		_context.pathfinderMover.SeekPath(_context.transform.position, _context.inspectPosition.Value);
		_context.ToggleAlertIcon(true);

		_context.animationController.ToggleAlertState(true);
	}

	public override void update(float deltaTime)
	{
		if(_context.shouldStayGrounded && !_context.isGrounded)
		{
			return;
		}

		if(!reachedInspectionPosition && elapsedSuspectIdleTime < _context.inspectSuspicionDuration)
		{
			elapsedSuspectIdleTime += deltaTime;
			_context.LookAt(_context.inspectPosition.Value, true);
			return;
		}
		else if(!reachedInspectionPosition)
		{			
			if(!_context.pathfinderMover.HasPath())
			{
				Exit();
				return;
			}

			reachedInspectionPosition = IsInspectionPositionReached();

			if(reachedInspectionPosition)
			{
				_context.StopVelocity();
			}
			else
			{
				_context.pathfinderMover.UpdateMover();

				Vector3 waypoint = _context.pathfinderMover.GetCurrentWaypoint();

				_context.UpdateVelocityTowards(waypoint, _context.walkAccel, _context.walkSpeed);

				elapsedInspectMovementTime += deltaTime;

				// Only walking time counts toward the limit: with a maximum of 10, the soldier
				// gives up once 10 seconds of movement have passed, whatever time it spent
				// standing.
				if(elapsedInspectMovementTime > _context.inspectMovementDurationMax)
				{
					Exit();
					return;
				}
			}

			return;
		}

		if(elapsedInspectIdleTime < _context.inspectObservationDuration)
		{
			elapsedInspectIdleTime += deltaTime;
			_context.LookAt(_context.inspectPosition.Value, true);
			return;
		}

		Exit();
	}

	private bool IsInspectionPositionReached()
	{
		Vector3 distance = _context.inspectPosition.Value - _context.transform.position;
		distance.y = 0;

		float sqrMagnitude = distance.sqrMagnitude;
		// Horizontal check against the squared radius; an arrival distance of 1.5 means a squared
		// distance below 2.25.
		return sqrMagnitude < Mathf.Pow(_context.inspectPositionArrivedDistance, 2);
	}

	public override void end()
	{
		base.end();

		_context.CancelInspect();
		_context.animationController.readyToResetAlertLevel = true;
	}

	private void Exit()
	{
		_context.stateMachine.changeState<EnemyCodeSoldierState_Standby>();
	}
}
