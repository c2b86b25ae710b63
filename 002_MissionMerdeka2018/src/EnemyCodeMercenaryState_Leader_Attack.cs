/*
 * Runs the leader's melee combo as a state. begin switches to the melee weapon and starts the
 * first hit. Each time the animator enters an attack state, OnAttackStateEnter faces a target that
 * is still in range and requests the next hit, so the combo chains only while the target stays
 * close. update does nothing while airborne or mid-attack; once the animation leaves the attack
 * states, it falls back to seek if the target is gone, hidden or out of range, or to attack
 * decision after the final hit. A hurt cancels the next hit and waits out the hurt before making a
 * new decision.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy state: seek and attack.
/// </summary>
public class EnemyCodeMercenaryState_Leader_Attack : Prime31.StateKit.SKState<EnemyCodeMercenary> 
{
    Coroutine waitForHurtEndCoroutine;

    private EnemyCodeMercenary_Leader agent;
    private AnimatorController_CodeMercenary_Leader animationController;
    
    public override void begin()
    {
        base.begin();
        agent = (EnemyCodeMercenary_Leader)_context;
        animationController = (AnimatorController_CodeMercenary_Leader)agent.animationController;

        // Event registration.
        agent.HurtEvent -= OnHurt;
        // Unsubscribing before subscribing keeps repeated entries into this state from stacking
        // handlers; the attack event below is handled the same way.
        agent.HurtEvent += OnHurt;

        animationController.AttackStateEnterEvent -= OnAttackStateEnter;
        animationController.AttackStateEnterEvent += OnAttackStateEnter;

        agent.movementSpeed = 0.0f;
        if(agent.invisible)
        {
            agent.BeInvisible(false);
        }

        // Activate meele weapon.
        agent.ActivateRangeWeapon(false);
        agent.ActivateMeleeWeapon(true);

        // Begin combo attack.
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
        
        // Asks the weapon to drop any requested follow-up hit when the state is left.
        agent.weapon.CancelNextHit();
    }

    public override void update(float deltaTime)
    {
        if (agent.shouldStayGrounded && !agent.isGrounded)
        {
            return;
        }

        // Decisions wait until the animator has left every Attack-tagged state, so the current hit
        // plays out before any state change made here.
        bool inAttack = animationController.isAttacking;
        if (inAttack)
        {
            return;
        }

        Entity currentTarget = agent.currentTarget;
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

        Vector3 directionToTarget = currentTarget.transform.position - agent.transform.position;
        directionToTarget.y = 0.0f;
        // Height is ignored. E.g. attackRange 3 squares to 9, and an offset of (2, 5, 2) gives 4 +
        // 4 = 8, which is in range.
        bool isInAttackRange = directionToTarget.sqrMagnitude < Mathf.Pow(agent.attackRange, 2.0f);
        if (!isInAttackRange)
        {
            agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
            return;
        }

        // currentHitCount is written by the attack state behaviour; reaching 3 means the full
        // combo has played.
        if(animationController.currentHitCount >= AnimatorController_CodeMercenary_Leader.MaxAttackHitCount)
        {
            agent.stateMachine.changeState<EnemyCodeMercenaryState_Leader_AttackDecision>();
        }
    }

    private void OnHurt(Entity entity, Entity attacker)
    {
        if(waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }
        // The hurt cancels the rest of the combo, so the wait ends in a new attack decision.
        waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());

        // Cancel attack.
        agent.weapon.CancelNextHit();
    }

    IEnumerator WaitForHurtEnd()
    {
        while(agent.isHurt)
        {
            yield return null;
        }

        agent.stateMachine.changeState<EnemyCodeMercenaryState_Leader_AttackDecision>();
    }

    private void OnAttackStateEnter()
    {
        if (agent.currentTarget == null)
        {
            return;
        }

        Vector3 directionToTarget = agent.currentTarget.transform.position - agent.transform.position;
        directionToTarget.y = 0.0f;
        // Out of range, no next hit is requested, so the combo stops after the current hit.
        bool isInAttackRange = directionToTarget.sqrMagnitude < Mathf.Pow(agent.attackRange, 2.0f);
        if (!isInAttackRange)
        {
            return;
        }

        Vector3 target = agent.currentTarget.transform.position;
        agent.LookAt(target, true);
        agent.weapon.ContinueNextHit();
    }
}
