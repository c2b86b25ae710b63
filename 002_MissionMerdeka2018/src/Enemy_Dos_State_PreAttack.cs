using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_PreAttack : SKState<Enemy_Dos_BossMode>
{
    private float preAttackStandbyStartTime;

    public override void begin()
    {
        base.begin();
        // Uses Time.time, so the warning lasts a scaled-time preAttackStandbyDuration.
        preAttackStandbyStartTime = Time.time;

        _context.StopVelocity();
        _context.animationController.ToggleAlertState(true);
        _context.TogglePlasmaBlades(true);
        _context.ToggleElectricField(true);
        _context.ShowPreAttackIndicator();
        _context.EnablePerfectEvade();
    }

    public override void end()
    {
        base.end();
        _context.CancelPerfectEvade();
    }

    public override void update(float deltaTime)
    {
        // Turn towards target.
        if (_context.currentTarget != null)
        {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }

        // Keep pre-attack for a delay, just for player side to react.
        if ((Time.time - preAttackStandbyStartTime) > _context.preAttackStandbyDuration)
        {
            if (_context.selectedAttackStateType != null)
            {
                _context.stateMachine.changeState(_context.selectedAttackStateType);
            }
            else
            {
                _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
            }
        }
    }
}
