/*
 * Picks the leader's next attack. While evade is off cooldown, it first requires a present,
 * visible target and otherwise returns to seek. It then goes to the melee combo if the last range
 * check put the target within melee range, and to shooting otherwise, so every update call changes
 * state.
 */
using UnityEngine;

public class EnemyCodeMercenaryState_Leader_AttackDecision : EnemyCodeMercenaryState_AttackDecision
{
    private EnemyCodeMercenary_Leader agent;

    public override void begin()
    {
        base.begin();
        agent = (EnemyCodeMercenary_Leader)_context;
    }

    public override void update(float deltaTime)
    {
        Entity currentTarget = agent.currentTarget;
        if (!agent.evadeOnCooldown)
        {
            bool hasTarget = currentTarget != null;
            if (!hasTarget)
            {
                agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
                return;
            }

            bool visibleTarget = agent.IsTargetInLineOfSight(currentTarget.transform);
            if (!visibleTarget)
            {
                agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
                return;
            }
        }

        // This flag is set by the leader's seek state.
        if (agent.isWithinMeleeRange)
        {
            agent.stateMachine.changeState<EnemyCodeMercenaryState_Leader_Attack>();
        }
        else
        {
            agent.stateMachine.changeState<EnemyCodeMercenaryState_Leader_Shoot>();
        }
    }
}
