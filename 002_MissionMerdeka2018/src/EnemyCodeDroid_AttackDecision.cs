using UnityEngine;

/// <summary>
/// AttackDecision state of EnemyCodeDroid. 
/// This state is used to decide which attack method to be used, e.g. shoot, throw grenade etc. based on probabilities & conditions.
/// </summary>
public class EnemyCodeDroid_AttackDecision : Prime31.StateKit.SKState<EnemyCodeDroid>
{
    public override void update(float deltaTime)
    {
        Entity target = _context.currentTarget;

        // A missing or hidden target sends control back to Seek, which handles losing it.
        if (target == null || !_context.IsTargetInLineOfSight(target.transform))
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
            return;
        }

        // Without grenades, shooting is the only option at any range.
        if (!_context.canThrowGrenade)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Shoot>();
            return;
        }

        Vector3 direction = target.transform.position - _context.transform.position;
        direction.y = 0;
        float sqrMagnitude = direction.sqrMagnitude;

        // too close, shoot directly
        if (sqrMagnitude < Mathf.Pow(_context.shootRange, 2))
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Shoot>();
            return;
        }

        // Result 1 is read as the grenade choice, matching the second probability passed in.
        int result = RandomHelper.ChooseProbability(_context.shootProbability, _context.throwGrenadeProbility);

        // throw grenade
        if (result == 1)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_ThrowGrenade>();
            return;
        }

        // shoot
        _context.stateMachine.changeState<EnemyCodeDroid_Shoot>();
    }
}
