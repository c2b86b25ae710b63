/*
 * Ranged state for a blaster soldier. begin stops the agent, subscribes to hurt and starts aiming.
 * Each grounded update with a visible target runs down the cooldown, aims again once it is over,
 * and turns to lead the target. After startShootDelay since aiming began, it fires if the target
 * is within shootRange + extraShootRange and otherwise goes to Seek. A hurt cancels firing and
 * waits for the hurt to end before going to AttackDecision. end cancels firing and stops that
 * wait.
 */
using System.Collections;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldierState_Blaster_Shoot : SKState<EnemyCodeSoldier>
{
    private float shootStandbyTime;
    private float cooldownCountdown;
    
    private bool isAiming;

    private Coroutine waitForHurtEndCoroutine;
    
    private EnemyCodeSoldier_Blaster agent;

    public override void begin()
    {
        base.begin();

        agent = _context as EnemyCodeSoldier_Blaster;
        
        agent.HurtEvent -= OnHurt;
        agent.HurtEvent += OnHurt;
        
        agent.movementSpeed = 0;

        // StartAiming below overwrites this with the current time.
        shootStandbyTime = -1;
        cooldownCountdown = 0;
        
        StartAiming();
    }

    public override void end()
    {
        base.end();
        
        agent.HurtEvent -= OnHurt;
        CancelFiring();
        
        if (waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }
    }

    public override void update(float deltaTime)
    {
        if (agent.shouldStayGrounded && !agent.isGrounded)
        {
            // Firing is cancelled every airborne update; isAiming is false afterwards, so aiming
            // restarts on a grounded update once the cooldown has run out.
            CancelFiring();
            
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

        UpdateShooting(deltaTime);
    }

    private void StartAiming()
    {
        isAiming = true;
        shootStandbyTime = Time.time;
        agent.StartAiming();
    }

    private void CancelFiring()
    {
        agent.CancelFiring();
        isAiming = false;
    }

    private void UpdateShooting(float deltaTime)
    {
        if (cooldownCountdown > 0)
        {
            cooldownCountdown -= deltaTime;
        }
        
        // Re-aiming resets shootStandbyTime, so each shot waits startShootDelay again after the
        // cooldown. With the defaults of 1 s and 2 s, shots come a little over 3 s apart.
        if (!isAiming && cooldownCountdown <= 0)
        {
            StartAiming();
        }
        
        var currentTarget = agent.currentTarget;

        var targetPosition = currentTarget.transform.position;
        // The lead only changes the facing. For example, a velocity of 4, GameTime.deltaTime of
        // 0.02 and a multiplier of 3 give 0.24 units ahead. The range check below uses the real
        // position.
        targetPosition += currentTarget.velocity * GameTime.deltaTime * agent.aimPredictionLookAheadTimeMultiplier;
        
        agent.LookAt(targetPosition, true);

        if (Time.time - shootStandbyTime > agent.startShootDelay)
        {
            var direction = currentTarget.transform.position - agent.transform.position;
            direction.y = 0;

            // With the defaults of 5 + 5, the squared horizontal distance is compared with 100.
            var shootInRange = direction.sqrMagnitude < Mathf.Pow(agent.shootRange + agent.extraShootRange, 2);
            if (!shootInRange)
            {
                agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
                return;
            }
            
            if (shootInRange && cooldownCountdown <= 0)
            {
                agent.weapon.Fire();
                cooldownCountdown = agent.firingCoolDownDuration;
                // Clearing isAiming makes UpdateShooting start a fresh aim once the cooldown runs
                // out.
                isAiming = false;
            }
        }
    }

    private void OnHurt(Entity entity, Entity attacker)
    {
        if (waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }
        waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());
        CancelFiring();
    }

    private IEnumerator WaitForHurtEnd()
    {
        while (agent.isHurt)
        {
            yield return null;
        }

        agent.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();
    }
}
