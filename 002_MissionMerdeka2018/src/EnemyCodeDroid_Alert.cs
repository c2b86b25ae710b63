/*
 * Walks by pathfinding to inspectPosition and switches to Seek as soon as the current target is in
 * line of sight. After reaching the path end, it waits targetLostIdleDuration, then drops the
 * target and returns to Standby. Callers set inspectPosition first and then call begin.
 */
using UnityEngine;

public class EnemyCodeDroid_Alert : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    public Vector3 inspectPosition;

    private bool isPathToInspectPositionStarted;
    private float elapsedIdleTime;

    public override void begin()
    {
        base.begin();

        _context.movementSpeed = 0f;

        isPathToInspectPositionStarted = false;
        elapsedIdleTime = 0;
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded && !_context.isGrounded)
        {
            return;
        }

        if (_context.currentTarget != null)
        {
            if (_context.IsTargetInLineOfSight(_context.currentTarget.transform))
            {
                _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
                return;
            }
        }

        // The path is requested once per begin, from the droid's position at its first grounded
        // update.
        if (!isPathToInspectPositionStarted)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, inspectPosition);
            isPathToInspectPositionStarted = true;
        }

        // Until a path exists, the droid stands still with the zero speed set in begin.
        if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            if (_context.pathfinderMover.reachedPathEnd)
            {
                _context.movementSpeed = 0f;
                
                // The timer counts only consecutive time at the path end. With the default of 2,
                // the droid gives up about 2 seconds after arriving.
                elapsedIdleTime += deltaTime;

                if (elapsedIdleTime > _context.targetLostIdleDuration)
                {
                    _context.LostCurrentTarget();
                    _context.stateMachine.changeState<EnemyCodeDroid_Standby>();
                }
            }
            else
            {
                elapsedIdleTime = 0;
                Vector3 currentNode = _context.pathfinderMover.GetCurrentWaypoint();

                _context.LookAt(currentNode, true);

                _context.movementSpeed = _context.walkSpeed;
                _context.accel = _context.walkAccel;

                // The push is along forward after LookAt, and Update caps the result at walkSpeed.
                _context.velocity += (_context.transform.forward * _context.accel) * deltaTime;
            }
        }
    }
}
