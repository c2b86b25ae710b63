/*
 * Lock-on state. It tracks the current target, drops it after it has been out of forward line of
 * sight for lostTargetDuration, and returns to Scout once the target is gone. While the target is
 * near, on screen and inside the firing cone, it first shows an indicator for startShootDelay,
 * then fires projectile bursts of firingDuration separated by firingCoolDownDuration, and cycles
 * lasers on their own timers. Entering sets the lock-on rotate speed and raises the begin event;
 * leaving turns lasers off, raises the cancelled event and hides the indicator.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeTurret_LockOnTarget : SKState<EnemyCodeTurret>
{
    private bool isShooting;
    private float elapsedTargetLostTime;
    private float elapsedShootDelayTime;
    private bool canFire;
    private float lastStartFiringTime;

    public override void begin()
    {
        base.begin();
        isShooting = false;
        elapsedTargetLostTime = 0;
        elapsedShootDelayTime = 0;
        canFire = false;
        // Starting at 0 means the first burst begins once Time.time passes firingDuration plus the
        // cooldown, 2.5 seconds with the defaults.
        lastStartFiringTime = 0;
        _context.rotateSpeed = _context.lockOnRotateSpeed;
        _context.OnTargetLockOnBegin();
    }

    public override void end()
    {
        base.end();

        LaserWeapon[] lasers = _context.lasers;
        if (lasers != null && lasers.Length > 0) {
            for (int i = 0; i < lasers.Length; ++i) {
                lasers[i].Deactivate();
            }
        }

        _context.OnTargetLockOnCancelled();
        _context.ToggleStartShootIndicator(false);
    }

    public override void update(float deltaTime)
    {
        Entity target = _context.currentTarget;

        // Update target lost
        if (target != null) {
            if (!_context.IsTargetInLineOfSight(target.transform, _context.GetForwardDirection())) {
                elapsedTargetLostTime += deltaTime;
                if (elapsedTargetLostTime > _context.lostTargetDuration) {
                    // The local target stays set for the rest of this frame, so the switch to
                    // Scout happens on the next update.
                    _context.LostCurrentTarget();
                }
            }
            else {
                elapsedTargetLostTime = 0;
            }
        }

        // Target lost already
        if (target == null) {
            _context.stateMachine.changeState<EnemyCodeTurret_Scout>();
            return;
        }

        bool prevIsShooting = isShooting;
        isShooting = false;

        if (target != null) {
            Vector3 deltaPos = target.transform.position - _context.transform.position;
            if (_context.freezeRotationY) {
                // Flattening the offset makes the turret turn only horizontally and keeps the
                // range and cone checks free of height.
                deltaPos.y = 0;
            }
            if (_context.canRotate) {
                Vector3 targetLookAtPosition = _context.transform.position + deltaPos;
                _context.LookAt(targetLookAtPosition, _context.GetRotator(), _context.freezeRotationY);
            }

            // Fire
            if (_context.IsRendererVisible() && deltaPos.sqrMagnitude < Mathf.Pow(_context.firingDistance, 2)) {
                float lookAtDot = Vector3.Dot(deltaPos.normalized, _context.GetForwardDirection());
                // A dot product above 0.7 means the target is within about 45.6 degrees of
                // forward.
                if (lookAtDot > _context.minFiringDirectionDot) {

                    // The delay timer resets only in begin, so after the first wait the indicator
                    // is not shown again during this lock-on.
                    if (elapsedShootDelayTime < _context.startShootDelay) {
                        elapsedShootDelayTime += deltaTime;
                        _context.ToggleStartShootIndicator(true);
                    }
                    else {
                        isShooting = true;

                        if (canFire) {
                            // Check to finish firing duration
                            if (Time.time > lastStartFiringTime + _context.firingDuration) {
                                canFire = false;
                            }
                            else {
                                ProjectileWeapon[] weapons = _context.weapons;
                                if (weapons != null && weapons.Length > 0) {
                                    for (int i = 0; i < weapons.Length; ++i) {
                                        if (Time.time - weapons[i].lastFiringTime > _context.firingInterval) {
                                            // Shots go along the firing point's forward, so aim
                                            // comes from the rotator turning toward the target.
                                            weapons[i].Fire(weapons[i].firingPoint.forward);
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            // Check to start firing
                            if (Time.time > lastStartFiringTime + _context.firingDuration + _context.firingCoolDownDuration) {
                                canFire = true;
                                lastStartFiringTime = Time.time;
                            }
                        }

                        LaserWeapon[] lasers = _context.lasers;
                        if (lasers != null && lasers.Length > 0) {
                            for (int i = 0; i < lasers.Length; ++i) {
                                LaserWeapon laserWeapon = lasers[i];
                                if (!laserWeapon.isActivated) {
                                    // An idle laser switches on once laserActivationDuration plus
                                    // laserCoolDownDuration has passed since its last activation.
                                    if (Time.time > laserWeapon.lastActivationTime + _context.laserActivationDuration + _context.laserCoolDownDuration) {
                                        laserWeapon.Activate();
                                    }
                                }
                                else {
                                    // With a cooldown of 0 a laser is never switched off here, so
                                    // it stays on until the state ends.
                                    if (_context.laserCoolDownDuration > 0 && Time.time > laserWeapon.lastActivationTime + _context.laserActivationDuration) {
                                        laserWeapon.Deactivate();
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // The animator bool changes only on transitions. isShooting is true only after the
            // delay while the target is in range and cone, so leaving either ends the shooting
            // animation.
            if (isShooting != prevIsShooting) {
                if (isShooting) {
                    _context.StartShoot();
                }
                else {
                    _context.EndShoot();
                }
            }
        }
    }
}
