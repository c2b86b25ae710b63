/*
 * Guard state: on entry it requests a path to the enemy's guard position, then follows that path
 * on each update unless the enemy is hurt.
 */
using UnityEngine;
using Prime31.StateKit;

public class SimpleEnemy_Guard : SKState<SimpleEnemy> {
    public SimpleEnemy_Guard()
	{
	}
    public override void begin()
    {
		base.begin();

        // Pathfinding
        _context.SeekPath(_context.guardPosition);
    }

    public override void update(float deltaTime) {
        if (_context.isHurt) {
            return;
        }

        // Pathfinding
        _context.FollowCurrentPath();
    }
}
