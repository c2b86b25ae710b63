/*
 * The boss's default state: each frame it switches to Melee or Range when that point counter
 * exceeds its threshold, and resets the counter. With the defaults, 101 triggers a switch but 100
 * does not.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_Normal :SKState<EnemyCodeBoss>{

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
        //check state condition
        if (_context.meleePoint > _context.meleePointThreshold)
        {
            _context.meleePoint = 0;
            _context.ChangeStateMelee();
        }
        if (_context.rangePoint > _context.rangePointThreshold)
        {
            _context.rangePoint = 0;
            _context.ChangeStateRange();
        }
	}
}
