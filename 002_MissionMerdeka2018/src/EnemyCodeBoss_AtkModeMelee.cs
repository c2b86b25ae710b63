/*
 * Boss melee state with no per-frame work. Leaving it switches to Detect, and _ending makes any
 * nested end call return immediately.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_AtkModeMelee :SKState<EnemyCodeBoss>{

	public override void begin()
	{
		base.begin();
		
	}

	private bool _ending;

	public override void end()
	{
		if( _ending )
			return;
		_ending = true;
		base.end();
		_context.ChangeStateDetect();
		_ending = false;
	}

	public override void update( float deltaTime )
	{
		
	}
}
