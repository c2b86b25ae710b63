using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_Defeated : SKState<Enemy_Dos_BossMode>
{
    public override void begin()
    {
        base.begin();
        // Turns off every effect Standby and PreAttack turn on, so nothing stays lit on the
        // defeated boss.
        _context.animationController.TriggerDefeated();
        _context.StopVelocity();
        _context.TogglePlasmaBlades(false);
        _context.ToggleElectricField(false);
        _context.CancelPerfectEvade();
        _context.CancelPowerUp();
    }

    public override void update(float deltaTime)
    {
    }
}
