/*
 * Boss state that stops the boss, enables perfect evade, and throws a random number of linear pin
 * volleys. It aims at the target's predicted position and spaces the volleys by
 * `throwPinsLinearInterval`. After the last volley it waits out a cooldown, then goes to melee
 * attack standby if the target is immobilized, or to plain standby otherwise. Leaving the state
 * cancels both the throw and the evade.
 */
using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Enemy_Dos 投掷型 ThrowPinsLinear
/// </summary>
public class Enemy_Dos_State_ThrowPinsLinear : SKState<Enemy_Dos_BossMode> {

    private float lastThrowPinTime;
    private int throwPinCount;
    private int currentThrowPinCount;
    private float elapsedCooldownDuration;

    public override void begin()
    {
        base.begin();

        elapsedCooldownDuration = 0f;

        // With the last throw at time 0, the first volley fires on the first update once
        // `Time.time` exceeds the interval.
        this.lastThrowPinTime = 0f;
        this.currentThrowPinCount = 0;
        // The volley count is drawn once per entry into the state, from the context's range
        // converted to int.
        this.throwPinCount = (int)_context.throwPinLinearCountRange;

        _context.StopVelocity();

        _context.EnablePerfectEvade();
    }

    public override void end()
    {
        base.end();

        _context.CancelThrowPinsLinear();
        _context.CancelPerfectEvade();
    }

    public override void update (float deltaTime)
    {
        Entity target = _context.currentTarget;

        // Losing the target ends the state at once, even mid-sequence.
        if(target == null)
        {
            Exit();
            return;
        }

        if(currentThrowPinCount >= throwPinCount)
        {
            // Cooldown time builds up only after the last volley.
            elapsedCooldownDuration += Time.deltaTime;
            if(elapsedCooldownDuration > _context.throwPinsLinearCooldownDuration)
            {
                Exit();
                return;
            }

            _context.CancelPerfectEvade();
        }
        else
        {
            // Leads the aim by the target's velocity times one frame's time times the multiplier.
            Vector3 predictedPlayerPosition = target.transform.position + target.velocity * GameTime.deltaTime * _context.throwPinsLinearAimLookAheadTimeMultiplier;
            _context.LookAt(predictedPlayerPosition, true);

            if(Time.time - lastThrowPinTime > _context.throwPinsLinearInterval)
            {
                _context.TriggerThrowPinsLinear();

                lastThrowPinTime = Time.time;

                currentThrowPinCount++;
            }
        }
    }

    /// <summary>
    /// Shared exit rule: an immobilized target leads to melee standby, otherwise to
    /// `Enemy_Dos_State_Standby`.
    /// </summary>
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
