using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_PowerUp : SKState<Enemy_Dos_BossMode>
{
    private float elapsedTime;

    public override void begin()
    {
        base.begin();
        elapsedTime = 0f;
        // Invulnerable only while this state lasts; end() always clears it.
        _context.invulnerable = true;
        _context.ActivatePowerUp();
    }

    public override void end()
    {
        base.end();
        _context.invulnerable = false;
    }

    public override void update(float deltaTime)
    {
        elapsedTime += deltaTime;
        // After powerUpDuration it picks an attack right away, skipping the Standby countdown.
        if (elapsedTime > _context.powerUpDuration)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_AttackDecision>();
            return;
        }
    }
}
