using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_Hurt : SKState<Enemy_Dos_BossMode>
{
    /// <summary>
    /// Waits for the hurt flag to clear, then returns to Standby.
    /// </summary>
    public override void update(float deltaTime)
    {
        if (!_context.isHurt)
        {
            _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
            return;
        }
    }
}
