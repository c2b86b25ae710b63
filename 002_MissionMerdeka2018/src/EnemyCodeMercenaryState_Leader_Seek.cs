/*
 * Replaces the seek state's range check for the leader, which has both a melee range and a
 * crossbow range. With a visible target and an attack decision, it resets the lost-target timer
 * and changes state by horizontal distance, returning true. A hidden target builds up lost time
 * until the target is dropped.
 */
using UnityEngine;

public class EnemyCodeMercenaryState_Leader_Seek : EnemyCodeMercenaryState_Seek
{
    private EnemyCodeMercenary_Leader agent;

    public override void begin()
    {
        base.begin();
        agent = (EnemyCodeMercenary_Leader)_context;
    }

    protected override bool AttackIfWithinRange(Entity currentTarget, float deltaTime)
    {
        bool visibleTarget = _context.IsTargetInLineOfSight(currentTarget.transform);
        if (visibleTarget)
        {
            // Attack.
            bool hasDecision = _context.hasAttackDecision;
            if (hasDecision)
            {
                elapsedTargetLostTime = 0.0f;

                Vector3 directionToTarget = currentTarget.transform.position - contextTransform.position;
                directionToTarget.y = 0.0f;

                float attackRange = agent.GetAttackRange();
                // Melee is checked first. E.g. with attackRange 3 and a shooting range of 6, a
                // target 4 units away gives 16, which is past 9 but under 36, so the agent shoots.
                bool isInAttackRange = directionToTarget.sqrMagnitude < Mathf.Pow(attackRange, 2.0f);
                if (isInAttackRange)
                {
                    // Records the outcome for the attack decision state to read.
                    agent.isWithinMeleeRange = true;
                    agent.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
                    return true;
                }

                float shootRange = agent.GetShootingRange();
                bool isInShootRange = directionToTarget.sqrMagnitude < Mathf.Pow(shootRange, 2.0f);
                if(isInShootRange)
                {
                    agent.isWithinMeleeRange = false;
                    agent.stateMachine.changeState<EnemyCodeMercenaryState_Leader_Shoot>();
                    return true;
                }
            }
        }
        else
        {
            // Update elapsed time while having unseen target..
            elapsedTargetLostTime += deltaTime;
            if (elapsedTargetLostTime > _context.seekTargetLostIdleDuration)
            {
                _context.LostCurrentTarget();
            }
        }

        return false;
    }
}
