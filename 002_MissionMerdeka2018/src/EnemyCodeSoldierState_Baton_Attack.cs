/*
 * Melee state for a baton soldier. begin stops the agent, subscribes to hurt and
 * attack-state-enter events, and starts the attack through the weapon. Each time the animator
 * enters an attack state, a target still within horizontal attackRange makes the agent face it and
 * queue the next hit, so the combo chains while the target stays close. Update waits out the
 * attack animation, then goes to Seek if the target is gone, unseen or out of range. A hurt
 * cancels the next hit and waits for the hurt to end before going to AttackDecision. end
 * unsubscribes, stops that wait and cancels the next hit.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldierState_Baton_Attack : SKState<EnemyCodeSoldier>
{
    private Coroutine waitForHurtEndCoroutine;
    private EnemyCodeSoldier_Baton agent;
    private AnimatorController_CodeSoldier_Baton animationController;
    
    public override void begin()
    {
        base.begin();

        // Both casts take the agent to be a baton soldier with a baton animator controller.
        agent = _context as EnemyCodeSoldier_Baton;
        animationController = agent.animationController as AnimatorController_CodeSoldier_Baton;

        // Removing before adding keeps a repeated begin from subscribing the handler twice.
        agent.HurtEvent -= OnHurt;
        agent.HurtEvent += OnHurt;
        
        animationController.AttackStateEnterEvent -= OnAttackStateEnter;
        animationController.AttackStateEnterEvent += OnAttackStateEnter;
        
        agent.movementSpeed = 0;
        agent.weapon.StartAttack();
    }

    public override void end()
    {
        base.end();
        
        agent.HurtEvent -= OnHurt;

        if (waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }
        
        animationController.AttackStateEnterEvent -= OnAttackStateEnter;
        agent.weapon.CancelNextHit();
    }

    public override void update(float deltaTime)
    {
        if (agent.shouldStayGrounded && !agent.isGrounded)
        {
            return;
        }
        
        // This reads the flag the controller cached in its own Update, not a fresh animator query.
        var isAttacking = animationController.isAttacking;

        if (isAttacking)
        {
            return;
        }
        
        if (agent.currentTarget == null)
        {
            agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
            return;
        }
        
        if (!agent.IsTargetInLineOfSight(agent.currentTarget.transform))
        {
            agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
            return ;
        }

        var direction = agent.currentTarget.transform.position - agent.transform.position;
        direction.y = 0;
        
        var attackInRange = direction.sqrMagnitude < Mathf.Pow(agent.attackRange, 2);
        if (!attackInRange)
        {
            agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
            return ;
        }
    }

    private void OnHurt(Entity entity, Entity attacker)
    {
        // Stopping the earlier waiter keeps only one coroutine able to change state after repeated
        // hurts.
        if (waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }
        waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());
        agent.weapon.CancelNextHit();
    }

    private IEnumerator WaitForHurtEnd()
    {
        // Polls once per frame until the hurt ends.
        while (agent.isHurt)
        {
            yield return null;
        }

        agent.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();
    }

    private void OnAttackStateEnter()
    {
        if (agent.currentTarget == null)
        {
            return;
        }
        
        var direction = agent.currentTarget.transform.position - agent.transform.position;
        direction.y = 0;
        
        // This uses the same horizontal range rule as update, so a target out of range lets the
        // combo end after the current hit.
        var isAttackInRange = direction.sqrMagnitude < Mathf.Pow(agent.attackRange, 2);
        if (!isAttackInRange)
        {
            return ;
        }
        
        var targetPosition = agent.currentTarget.transform.position;
        
        agent.LookAt(targetPosition, true);
        // The state behaviour has just cleared continueNextHit on entry, so this sets it again for
        // the following hit.
        agent.weapon.ContinueNextHit();
    }
}
