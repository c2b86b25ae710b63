using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_Immobilize : SKState<Enemy_Dos_BossMode>
{
    /// <summary>
    /// Waits for immobilize to clear, then returns to Standby.
    /// </summary>
    public override void update(float deltaTime)
    {
        if (!_context.isImmobilize)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
            return;
        }
    }
}
