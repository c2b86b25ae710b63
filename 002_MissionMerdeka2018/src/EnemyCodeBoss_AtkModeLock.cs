/*
 * Boss state held during and after a lock attack. Each frame it returns to Detect only once
 * isLockAttacking is false and a selected, visible player exists.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_AtkModeLock :SKState<EnemyCodeBoss>
{
    public bool isInvi = true;
	public override void begin()
	{
		base.begin();
		
	}

	public override void end()
	{
		base.end();
	}

	public override void update( float deltaTime )
    {
        var selected = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        isInvi = selected == null || selected.invisible;
        if (!_context.isLockAttacking && !isInvi)
        {
            _context.ChangeStateDetect();
        }
    }
}
