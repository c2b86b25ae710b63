/*
 * Stands still facing the target and fires projectileWeapon in bursts. After a 0.1 second start
 * delay, it fires at most every firingInterval until firingDuration of firing time passes, then
 * cools down for firingCoolDownDuration. It goes to Seek if the target is gone, out of sight, or
 * beyond shootRange plus extraShootRange. A hit starts a coroutine that waits for the hurt to end
 * and then moves to AttackDecision.
 */
using UnityEngine;
using System.Collections;

public class EnemyCodeDroid_Shoot : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    /// <summary>
    /// Line-of-sight and range checks wait this long after begin, so the shoot animation can start
    /// first.
    /// </summary>
    private float startShootDelay = 0.1f;

    private float startShootTime;
    private float lastFiringTime;
    private float elapsedFiringDuration;
    private float cooldownCountdown;
    private float lastSeekPathTime;
    private Coroutine waitForHurtEndCoroutine;

    public override void begin()
    {
        base.begin();

        // Removing before adding keeps a single subscription if begin runs twice without end.
        _context.HurtEvent -= OnHurt;
        _context.HurtEvent += OnHurt;

        _context.movementSpeed = 0f;

        // -1 lets the first shot fire at once. At Time.time 3 with interval 1, 3 minus -1 is 4,
        // which exceeds 1.
        startShootTime = -1;
        lastFiringTime = -1;
        cooldownCountdown = 0;
        elapsedFiringDuration = 0;

        StartShoot();
    }

    public override void end()
    {
        base.end();

        _context.HurtEvent -= OnHurt;

        _context.EndShoot();

        if (waitForHurtEndCoroutine != null)
        {
            _context.StopCoroutine(waitForHurtEndCoroutine);
        }
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded && !_context.isGrounded)
        {
            // The animation is ended while airborne. On the next grounded frame, UpdateShooting
            // restarts it through the IsShooting check.
            _context.EndShoot();
            return;
        }

        if (_context.currentTarget == null)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
            return;
        }

        UpdateShooting(deltaTime);
    }

    private void StartShoot()
    {
        startShootTime = Time.time;
        _context.StartShoot();
    }

    private void UpdateShooting(float deltaTime)
    {
        Entity target = _context.currentTarget;

        if (target == null)
        {
            _context.EndShoot();
            return;
        }

        if (!_context.IsShooting())
        {
            _context.StartShoot();
        }

        Vector3 targetPosition = target.transform.position;

        _context.LookAt(targetPosition, true);

        if (Time.time - startShootTime > startShootDelay)
        {
            if (!_context.IsTargetInLineOfSight(target.transform))
            {
                _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
                return;
            }

            Vector3 direction = target.transform.position - _context.transform.position;
            direction.y = 0;
            bool inRange = direction.sqrMagnitude < Mathf.Pow(_context.shootRange, 2);
            // With defaults 5 and 5, a target 4 or 8 units away is fired at, and one 11 away sends
            // the droid back to Seek.
            bool inExtraRange = direction.sqrMagnitude < Mathf.Pow(_context.shootRange + _context.extraShootRange, 2);

            if (!inRange && !inExtraRange)
            {
                _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
                return;
            }

            if (inExtraRange)
            {
                _context.movementSpeed = 0f;

                // The cooldown and burst timers use Time.deltaTime rather than the deltaTime
                // parameter.
                if (cooldownCountdown > 0)
                {
                    cooldownCountdown -= Time.deltaTime;
                }
                else
                {
                    if (Time.time - lastFiringTime > _context.firingInterval)
                    {
                        // Projecting onto the plane normal to Cross(forward, up) removes the
                        // sideways part of the aim. Only the forward and vertical components
                        // relative to the firing point remain.
                        Vector3 targetDirection = targetPosition - _context.projectileWeapon.firingPoint.position;
                        Vector3 verticalPlaneForward = Vector3.Cross(_context.projectileWeapon.firingPoint.forward, Vector3.up);
                        targetDirection = Vector3.ProjectOnPlane(targetDirection, verticalPlaneForward);

                        _context.projectileWeapon.Fire(targetDirection);
                        lastFiringTime = Time.time;
                    }

                    elapsedFiringDuration += Time.deltaTime;

                    // With the defaults, a burst lasts just over 2 seconds of firing time,
                    // followed by 1 second of cooldown.
                    if (elapsedFiringDuration > _context.firingDuration)
                    {
                        elapsedFiringDuration = 0;
                        cooldownCountdown = _context.firingCoolDownDuration;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarting the coroutine ensures only one wait runs, even with repeated hits.
    /// </summary>
    private void OnHurt(Entity entity, Entity attacker)
    {
        if (waitForHurtEndCoroutine != null)
        {
            _context.StopCoroutine(waitForHurtEndCoroutine);
        }

        waitForHurtEndCoroutine = _context.StartCoroutine(WaitForHurtEnd());
    }

    /// <summary>
    /// Polls once per frame until isHurt clears.
    /// </summary>
    private IEnumerator WaitForHurtEnd()
    {
        while (_context.isHurt)
        {
            yield return null;
        }

        _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
    }
}
