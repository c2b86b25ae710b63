using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_Standby : SKState<Enemy_Dos_BossMode>
{
    private float attackCountdown;

    public override void begin()
    {
        base.begin();
        _context.StopVelocity();
        _context.animationController.ToggleAlertState(true);
        _context.TogglePlasmaBlades(true);
        _context.ToggleElectricField(true);
        _context.EnablePerfectEvade();

        // The IntRange/FloatRange cast picks a new attack delay each time the state is entered.
        attackCountdown = (float)_context.attackIntervalRange;
    }

    public override void end()
    {
        base.end();
        _context.CancelPerfectEvade();
    }

    public override void update(float deltaTime)
    {
        // Checked before the countdown, so a powerup takes priority over attacking; ShouldPowerUp
        // returns false once powered up, so it fires once.
        if (_context.ShouldPowerUp())
        {
            _context.stateMachine.changeState<Enemy_Dos_State_PowerUp>();
            return;
        }

        // Turn towards target.
        if (_context.currentTarget != null)
        {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }

        attackCountdown -= deltaTime;
        if (attackCountdown <= 0f)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_AttackDecision>();
        }
    }
}
