/*
 * Boss range state with no per-frame work. Leaving it runs base.end and then switches to Detect,
 * unless _ending marks a nested call.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_AtkModeRange :SKState<EnemyCodeBoss>{

	public override void begin()
	{
		base.begin();
		
	}

	private bool _ending;

	public override void end()
	{
		base.end();
		if( _ending )
			return;
		_ending = true;
		_context.ChangeStateDetect();
		_ending = false;
	}

	public override void update( float deltaTime )
	{
		
	}
}
