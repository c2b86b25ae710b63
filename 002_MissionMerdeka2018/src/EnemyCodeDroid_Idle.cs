/*
 * Returns the droid to its start position and rotation. begin seeks a path home unless the droid
 * is already within reachIdlePositionDistance on the ground plane. update follows that path at
 * walk speed until the droid is close enough, then stops and tweens to startRotation with DOTween.
 * After that, update does nothing, and end kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyCodeDroid_Idle : Prime31.StateKit.SKState<EnemyCodeDroid>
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
        
        // A droid already home at begin neither paths nor tweens, because update returns
        // immediately.
        reachedIdlePosition = ReachedIdlePosition();

        if (!reachedIdlePosition)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, idlePosition);
        }
    }

    public override void end()
    {
        base.end();

        if (idleRotationTween != null)
        {
            idleRotationTween.Kill();
        }
    }

    /// <summary>
    /// Horizontal distance only. With the default of 1, a point 0.8 away on the ground plane counts
    /// as reached, whatever the height difference.
    /// </summary>
    private bool ReachedIdlePosition()
    {
        Vector3 direction = idlePosition - _context.transform.position;
        direction.y = 0;

        return direction.sqrMagnitude < Mathf.Pow(_context.reachIdlePositionDistance, 2);
    }

    public override void update(float deltaTime)
    {
        if (reachedIdlePosition)
        {
            return;
        }

        reachedIdlePosition = ReachedIdlePosition();

        if (reachedIdlePosition)
        {
            // Zero speed lets Update drag velocity down while the rotation tween runs. The tween
            // starts once, since update returns early from then on.
            _context.movementSpeed = 0;
            idleRotationTween = _context.transform.DORotateQuaternion(idleRotation, _context.idleRotationTweenDuration);
        }
        else if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            if (!_context.pathfinderMover.reachedPathEnd)
            {
                Vector3 currentNode = _context.pathfinderMover.GetCurrentWaypoint();

                _context.LookAt(currentNode, true);

                _context.movementSpeed = _context.walkSpeed;
                _context.accel = _context.walkAccel;

                // Either aim straight at the waypoint on the ground plane, or use forward, which
                // LookAt has turned toward it.
                Vector3 direction = new Vector3();

                if (_context.velocityFollowTarget)
                {
                    direction = currentNode - _context.transform.position;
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
    }
}
