/*
 * Opening boss state that moves to Detect after a 5-second Invoke, or earlier as soon as the boss
 * is hurt.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_Start :SKState<EnemyCodeBoss>{

	public override void begin()
	{
		base.begin();
		_context.Invoke("ChangeStateDetect",5f);
	}

	public override void end()
	{
		base.end();
	}

	public override void update( float deltaTime )
	{
        if (_context.isHurt)
        {
            _context.ChangeStateDetect();
        }
	}
}
