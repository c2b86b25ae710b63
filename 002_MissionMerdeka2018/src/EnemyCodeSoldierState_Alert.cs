/*
 * Alert state: it switches to Seek as soon as the target is in line of sight. Otherwise it either
 * stands looking at inspectPosition or paths there and walks. Once it stands still, an idle timer
 * runs, and after seekTargetLostIdleDuration the soldier drops its target and returns to Standby.
 * Nothing happens while the soldier is airborne.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeSoldierState_Alert : SKState<EnemyCodeSoldier>
{
	public Vector3 inspectPosition;

	private bool isPathToInspectPositionStarted;

	private float elapsedIdleTime;

	public override void begin()
	{
		base.begin();

		_context.movementSpeed = 0;
		isPathToInspectPositionStarted = false;
		elapsedIdleTime = 0;
	}

	public override void update(float deltaTime)
	{
		if(_context.shouldStayGrounded && !_context.isGrounded)
		{
			return;
		}

		if(_context.currentTarget != null && _context.IsTargetInLineOfSight(_context.currentTarget.transform))
		{
			_context.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		if(!_context.shouldMoveToInspectPositionOnAlert)
		{
			_context.LookAt(inspectPosition, true);
			UpdateIdle(deltaTime);
			return;
		}

		// A path is requested once per begin; calling begin again clears this flag so that a new
		// inspectPosition gets its own path.
		if(!isPathToInspectPositionStarted)
		{
			_context.pathfinderMover.SeekPath(_context.transform.position, this.inspectPosition);
			isPathToInspectPositionStarted = true;
		}

		if(_context.pathfinderMover.HasPath())
		{
			_context.pathfinderMover.UpdateMover();

			if(_context.pathfinderMover.reachedPathEnd)
			{
				UpdateIdle(deltaTime);
			}
			else
			{
				// Moving resets the timer, so only continuous standing time counts toward losing
				// the target.
				elapsedIdleTime = 0;

				Vector3 targetPosition = _context.pathfinderMover.GetCurrentWaypoint();
				_context.LookAt(targetPosition, true);

				_context.movementSpeed = _context.walkSpeed;
				_context.accel = _context.walkAccel;
					
				// The soldier moves along its facing, which LookAt has just turned toward the
				// waypoint; EnemyCodeSoldier.Update caps the result at walkSpeed.
				_context.velocity += _context.transform.forward * _context.accel * deltaTime;
			}
		}
	}
		
	private void UpdateIdle(float deltaTime)
	{
		_context.movementSpeed = 0;

		elapsedIdleTime += deltaTime;

		if(elapsedIdleTime > _context.seekTargetLostIdleDuration)
		{
			_context.LostCurrentTarget();
			_context.stateMachine.changeState<EnemyCodeSoldierState_Standby>();
			return;
		}	
	}
}
