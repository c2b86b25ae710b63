/*
 * Boss state for the radial pin throw. On entry it sets `ignoreDamageCollision`, stops, hooks two
 * animation events, starts the throw animation and enables perfect evade. Each update turns toward
 * the target's predicted position. The ready-to-throw event ends the evade and starts a cooldown
 * measured with the state's `deltaTime`, and when it runs out the state exits as in the linear
 * throw. `end` unhooks both events and cancels the evade.
 */
using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Enemy_Dos
/// </summary>
public class Enemy_Dos_State_ThrowPinsRadial : SKState<Enemy_Dos_BossMode> {

    private float elapsedCooldownDuration;
    private bool readyToCooldown;

    public override void begin()
    {
        base.begin();

        this.elapsedCooldownDuration = 0f;
        this.readyToCooldown = false;

        _context.ignoreDamageCollision = true;
        _context.StopVelocity();
        // Removing before adding keeps each handler subscribed once, even if `begin` runs again
        // without `end`.
        _context.animationController.ThrowPinsRadial_FinishedEvent -= OnThrowPinsRadial_Finished;
        _context.animationController.ThrowPinsRadial_FinishedEvent += OnThrowPinsRadial_Finished;
        _context.animationController.ThrowPinsRadial_ReadyToThrowEvent -= OnThrowPinsRadial_ReadyToThrow;
        _context.animationController.ThrowPinsRadial_ReadyToThrowEvent += OnThrowPinsRadial_ReadyToThrow;

        _context.TriggerThrowPinsRadial();

        _context.EnablePerfectEvade();
    }

    public override void end()
    {
        base.end();

        _context.animationController.ThrowPinsRadial_FinishedEvent -= OnThrowPinsRadial_Finished;
        _context.animationController.ThrowPinsRadial_ReadyToThrowEvent -= OnThrowPinsRadial_ReadyToThrow;

        _context.CancelPerfectEvade();
    }

    /// <summary>
    /// Does nothing; the state's timing depends only on the ready-to-throw event.
    /// </summary>
    private void OnThrowPinsRadial_Finished()
    {
    }

    private void OnThrowPinsRadial_ReadyToThrow()
    {
        _context.CancelPerfectEvade();

        // The cooldown counts from the moment the animation signals the throw, not from entry into
        // the state.
        readyToCooldown = true;
    }

    public override void update (float deltaTime)
    {
        Entity target = _context.currentTarget;
        // Rotate towards player
        if (target != null)
        {
            // Aim leads by target velocity times one frame's time times
            // `throwPinsRadialAimLookAheadTimeMultiplier`.
            Vector3 predictedPlayerPosition = target.transform.position + target.velocity * GameTime.deltaTime * _context.throwPinsRadialAimLookAheadTimeMultiplier;
            _context.LookAt(predictedPlayerPosition, true);
        }

        if(readyToCooldown)
        {
            elapsedCooldownDuration += deltaTime;
            if(elapsedCooldownDuration > _context.throwPinsRadialCooldownDuration)
            {
                Exit();
            }
        }
    }

    private void Exit()
    {
        if(_context.currentTarget != null && _context.currentTarget.isImmobilize)
        {
            _context.StartAttackStandby(typeof(Enemy_Dos_State_MeleeAttack));
        }
        else
        {
            _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
        }
    }

}
