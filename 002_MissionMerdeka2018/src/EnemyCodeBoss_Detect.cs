/*
 * Transient state that picks the target on entry: the selected player, or none if absent or
 * invisible. It then moves straight to the lock attack state when there is no target, or to Normal
 * when there is one.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_Detect :SKState<EnemyCodeBoss>{

	public override void begin()
	{
        //init player targeted
		base.begin();
        Entity currentTarget = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        currentTarget = currentTarget == null ? null : currentTarget.invisible ? null : currentTarget;
		_context.SetCurrentTarget(currentTarget);
        if (currentTarget == null)
        {
            //laser rotation routine
            _context.ChangeStateLock();
        }
        else
        {
            _context.ChangeStateNormal();
        }
	}

	public override void end()
	{
		base.end();
	}

	public override void update( float deltaTime )
	{
		
	}
}
