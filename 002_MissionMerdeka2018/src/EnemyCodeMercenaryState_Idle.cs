using DG.Tweening;
using Prime31;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Idle : SKState<EnemyCodeMercenary> {

    private Vector3 idlePosition;
    private Quaternion idleRotation;

    private bool reachedIdlePosition;
    private Tween idleRotationTween;

    public override void begin() {
        base.begin();

        // The enemy returns to where it spawned and turns back to its spawn facing.
        idlePosition = _context.startPosition;
        idleRotation = _context.startRotation;

        reachedIdlePosition = ReachedIdlePosition();

        // Not at start pos, path towards that way..
        if (!reachedIdlePosition) {
            _context.pathfinderMover.SeekPath(_context.transform.position, idlePosition);
        }

        if (_context.invisible) {
            _context.BeInvisible(false);
        }
    }

    public override void end() {
        base.end();

        if (idleRotationTween != null) {
            idleRotationTween.Kill();
            idleRotationTween = null;
        }
    }

    private bool ReachedIdlePosition() {
        Vector3 direction = idlePosition - _context.transform.position;
        direction.y = 0; // remove effect caused by different height level
        float sqrDistance = direction.sqrMagnitude;
        // Uses squared distance, so with the default 1 it is checked against 1, and only within
        // the horizontal plane.
        return sqrDistance < Mathf.Pow(_context.standbyPositionArrivedDistance, 2);
    }

    public override void update(float deltaTime) {


        if (!reachedIdlePosition) {
            // Try to Reach idle position
            reachedIdlePosition = ReachedIdlePosition();
        }

        if (reachedIdlePosition) {
            // Reached idle position, now perform rotation only
            // Stop Self
            _context.movementSpeed = 0;
            // Perform Rotation only
            if (idleRotationTween == null) {
                // The tween is created once. end kills it so it does not keep rotating after
                // leaving the state.
                idleRotationTween = _context.transform.DORotateQuaternion(idleRotation, _context.standbyRotationTweenDuration);
            }
            return;
        }

        // Move towards idle position
        // Unless we crash into the wall etc, we should be reaching the pathfinder end as pathfinder has been seek direct.
        // So this will prevent a force stop in the midway
        if (!reachedIdlePosition) {
            // Without a path, or once the path has ended, the enemy walks straight at the start
            // position.
            Vector3 nextDestination = _context.startPosition;
            if (_context.pathfinderMover.HasPath()) {
                _context.pathfinderMover.UpdateMover();
                if (!_context.pathfinderMover.reachedPathEnd) {
                    nextDestination = _context.pathfinderMover.GetCurrentWaypoint();
                }
            }
            _context.LookAt(nextDestination, true);
            _context.movementSpeed = _context.walkSpeed;
            _context.accel = _context.walkAccel;
            // Move
            Vector3 direction = new Vector3();
            if (_context.velocityFollowTarget) {
                direction = nextDestination - _context.transform.position;
                direction.y = 0;
                direction.Normalize();
            } else {
                direction = _context.transform.forward;
            }
            _context.velocity += direction * _context.accel * deltaTime;
        }
    }
}
