using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_Evade : SKState<Enemy_Dos_BossMode>
{
    public override void begin()
    {
        base.begin();
        // Removed before being added so re-entering the state never subscribes twice and switches
        // state twice.
        _context.animationController.EvadeFinishedEvent -= OnEvadeAnimationFinished;
        _context.animationController.EvadeFinishedEvent += OnEvadeAnimationFinished;
        _context.StartEvade();
        _context.EnablePerfectEvade();
    }

    public override void end()
    {
        base.end();
        _context.animationController.EvadeFinishedEvent -= OnEvadeAnimationFinished;
        _context.CancelPerfectEvade();
    }

    public override void update(float deltaTime)
    {
        if (_context.currentTarget != null)
        {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }
    }

    private void OnEvadeAnimationFinished()
    {
        // The end of the evade animation, not a timer, leads into the counter-attack.
        _context.stateMachine.changeState<Enemy_Dos_State_CounterAttack>();
    }
}
