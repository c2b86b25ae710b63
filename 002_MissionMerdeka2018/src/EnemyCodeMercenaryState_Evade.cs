/*
 * Runs one dodge. begin faces the target, starts the evade and turns on damage-ignoring, and
 * update keeps facing the target. The evade-finished animation event switches to AttackDecision.
 * end unhooks the handler and cancels the perfect evade, so the cooldown starts however the state
 * is left.
 */
using Prime31;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Evade : SKState<EnemyCodeMercenary> {
    public override void begin() {
        base.begin();
        // Removing the handler before adding it keeps a single subscription if begin runs again
        // without end.
        _context.animationController.EvadeFinishedEvent -= OnEvadeAnimationFinished;
        _context.animationController.EvadeFinishedEvent += OnEvadeAnimationFinished;
        if (_context.currentTarget != null) {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }
        _context.StartEvade();
        _context.EnablePerfectEvade();
    }

    public override void end() {
        base.end();
        _context.animationController.EvadeFinishedEvent -= OnEvadeAnimationFinished;
        _context.CancelPerfectEvade();
    }

    public override void update(float deltaTime) {
        if (_context.currentTarget != null) {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }
    }

    private void OnEvadeAnimationFinished() {
        _context.animationController.EvadeFinishedEvent -= OnEvadeAnimationFinished;
        _context.CancelPerfectEvade();
        _context.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
    }
}
