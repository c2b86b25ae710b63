/*
 * Holds the mercenary until its target is null or out of line of sight, then switches to Seek;
 * otherwise each update does nothing.
 */
using Prime31;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_AttackDecision : SKState<EnemyCodeMercenary> {
    public override void update(float deltaTime) {
        Entity target = _context.currentTarget;

        // Lost Target? Seek another target!
        if (target == null || !_context.IsTargetInLineOfSight(target.transform)) {
            _context.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
            return;
        }
    }
}
