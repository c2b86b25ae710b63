/*
 * Spawns a pooled grenade, holds it at grenadePositioner with collision off, and starts the throw
 * animation; the droid turns toward its target while holding it. The throw-out animation event
 * detaches the grenade and launches it at throwAngle toward a point just short of the target,
 * where it spawns an indicator. The animation-completed event moves to AttackDecision. A hit
 * recycles a held grenade and goes to AttackDecision once the hurt ends, and end removes all three
 * subscriptions.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ThrowGrenade state of the EnemyCodeDroid. 
/// This state will be entered when code droid decided to throw grenade attacking its target, the spawned grenade stays at the grenadePositioner and the grenade will always face the target,
/// until ThrowOutGrenadeAnimationEvent is received from the current animation of running, at this point the grenade will be thrown out of the grenadePositioner, 
/// and projectile velocity will be caculated based on the 'projectile trajectory calculation', the target point is the 'target position indicator offset'.
/// </summary>
public class EnemyCodeDroid_ThrowGrenade : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    private Coroutine waitForHurtEndCoroutine;
    /// <summary>
    /// Holds only the grenade still in the droid's hand. It is cleared after the throw so end and
    /// OnHurt never recycle a grenade in flight.
    /// </summary>
    private Grenade spawnedGrenade;

    public override void begin()
    {
        base.begin();

        // Removing before adding keeps a single subscription for each of the three events.
        _context.HurtEvent -= OnHurt;
        _context.HurtEvent += OnHurt;

        _context.animationController.ThrowOutGrenadeAnimationEvent -= OnThrowOutGrenade;
        _context.animationController.ThrowOutGrenadeAnimationEvent += OnThrowOutGrenade;

        _context.animationController.ThrowGrenadeAnimationCompletedEvent -= OnThrowGrenadeAnimationCompleted;
        _context.animationController.ThrowGrenadeAnimationCompletedEvent += OnThrowGrenadeAnimationCompleted;
        
        _context.movementSpeed = 0;
        
        SpawnGrenade();
    }

    public override void end()
    {
        base.end();

        DestroySpawnedGrenade();

        if (waitForHurtEndCoroutine != null)
        {
            _context.StopCoroutine(waitForHurtEndCoroutine);
            waitForHurtEndCoroutine = null;
        }

        _context.HurtEvent -= OnHurt; 
        
        _context.animationController.ThrowOutGrenadeAnimationEvent -= OnThrowOutGrenade;
        _context.animationController.ThrowGrenadeAnimationCompletedEvent -= OnThrowGrenadeAnimationCompleted;
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded && !_context.isGrounded)
        {
            return;
        }

        // Turning stops once the grenade has left the hand, because spawnedGrenade is then null.
        if (_context.currentTarget != null && spawnedGrenade != null)
        {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }
    }

    private void DestroySpawnedGrenade()
    {
        if (spawnedGrenade != null)
        {
            ObjectPool.Recycle(spawnedGrenade.gameObject);
            spawnedGrenade = null;
        }
    }

    #region event handling

    private void OnHurt(Entity entity, Entity attacker)
    {
        if (waitForHurtEndCoroutine != null)
        {
            _context.StopCoroutine(waitForHurtEndCoroutine);
        }

        waitForHurtEndCoroutine = _context.StartCoroutine(WaitForHurtEnd());

        // After this, a late throw-out event finds no grenade and returns early.
        DestroySpawnedGrenade();
    }

    private IEnumerator WaitForHurtEnd()
    {
        while (_context.isHurt)
        {
            yield return null;
        }

        _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
    }

    #endregion

    #region grenade handling

    private void SpawnGrenade()
    {
        // The animation starts first; its throw-out and completed events arrive later through
        // animationController.
        _context.animationController.ThrowGrenade();

        spawnedGrenade = ObjectPool.Spawn(_context.grenadePrefab);
        spawnedGrenade.entityTag = _context.entityTag;
        spawnedGrenade.ownerEntity = _context;
        // Parenting makes the grenade follow the positioner, and the zero local transform places
        // it exactly there.
        spawnedGrenade.transform.SetParent(_context.grenadePositioner);
        spawnedGrenade.transform.localRotation = Quaternion.identity;
        spawnedGrenade.transform.localPosition = Vector3.zero;
        // Collision stays off while the grenade is held and is switched back on at release.
        spawnedGrenade.ToggleCollision(false);
    }

    private void OnThrowOutGrenade()
    {
        if (spawnedGrenade == null)
        {
            return;
        }

        spawnedGrenade.transform.SetParent(null);
        spawnedGrenade.ToggleCollision(true);

        Vector3 targetPosition = new Vector3();

        if (_context.currentTarget != null)
        {
            targetPosition = _context.currentTarget.transform.position;
            Vector3 direction = targetPosition - _context.transform.position;
            direction.y = 0;

            // The aim is pulled back toward the droid along the ground direction. A target 8 units
            // away with an offset of 1 gives an aim point 7 units away.
            targetPosition += -direction.normalized * _context.throwTargetPositionOffset;
        }
        else
        {
            // Without a target, the grenade is aimed defaultThrowDistance straight ahead.
            targetPosition = _context.transform.position + _context.transform.forward * _context.defaultThrowDistance;
        }

        // The grenade's gravity value is negated before it is passed to the trajectory helper.
        float gravity = -spawnedGrenade.gravity;

        Vector3 launchVelocity = ProjectileTrajectoryHelper.CalculateProjectileVelocityWithAngle(_context.throwAngle, spawnedGrenade.transform.position, targetPosition, gravity);

        spawnedGrenade.SetVelocity(launchVelocity);

        // The indicator is raised by throwTargetPositionIndicatorOffset, 1 unit up by default.
        ObjectPool.Spawn(_context.throwTargetPositionIndicatorPrefab, targetPosition + _context.throwTargetPositionIndicatorOffset);

        // Clearing the reference hands the grenade over to its own flight.
        spawnedGrenade = null;
    }

    /// <summary>
    /// The state leaves as soon as the animation completes, without waiting for the grenade to
    /// land.
    /// </summary>
    private void OnThrowGrenadeAnimationCompleted()
    {
        _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
    }

    #endregion
}
