/*
 * Runs the hammer mercenary's charged smash as a state-machine state. begin stops the agent, makes
 * it visible and enters standby. update keeps the agent facing a visible target and counts standby
 * time, unleashing once hammerSmashStandbyDuration passes; after that it only waits for the smash
 * animation to end and then triggers tiredness. A hurt event cancels the weapon and starts a
 * coroutine that switches to attack decision once the hurt ends, while end unhooks the event,
 * stops that coroutine and cancels the weapon.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy state: to do hammer smash.
/// </summary>
public class EnemyCodeMercenaryState_Hammer_HammerSmash : Prime31.StateKit.SKState<EnemyCodeMercenary>
{
    private EnemyCodeMercenary_Hammer agent;
    private AnimatorController_CodeMercenary_Hammer animationController;

    private float elapsedStandbyTime;
    private bool isHammerSmashUnleashed;

    Coroutine waitForHurtEndCoroutine;

    public override void begin()
    {
        base.begin();
        agent = (EnemyCodeMercenary_Hammer)_context;
        animationController = (AnimatorController_CodeMercenary_Hammer)agent.animationController;

        // Event registration
        agent.HurtEvent -= OnHurt;
        // Removing first keeps a repeated begin from subscribing OnHurt twice.
        agent.HurtEvent += OnHurt;

        agent.movementSpeed = 0.0f;
        if (agent.invisible)
        {
            agent.BeInvisible(false);
        }

        // Initialize
        agent.HammerSmashStandby();
        elapsedStandbyTime = 0.0f;
        isHammerSmashUnleashed = false;
    }
    public override void end()
    {
        base.end();
        agent.HurtEvent -= OnHurt;

        if (waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }

        agent.weapon.Cancel();
    }

    public override void update(float deltaTime)
    {
        if (isHammerSmashUnleashed)
        {
            if (!animationController.IsPlayingHammerSmash())
            {
                // Called on every update after the animation ends, until the state is left.
                agent.TriggerTiredness(true);
            }
            return;
        }

        Entity currentTarget = agent.currentTarget;
        bool targetValid = currentTarget != null;
        if (!targetValid)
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

        elapsedStandbyTime += deltaTime;

        // Look at
        agent.LookAt(currentTarget.transform.position, true);

        // E.g. with a 1.5 s duration at 60 fps, about 90 update calls pass before the smash fires;
        // losing the target or sight of it first sends the agent back to seek.
        if (elapsedStandbyTime >= agent.hammerSmashStandbyDuration)
        {
            isHammerSmashUnleashed = true;
            agent.UnleashHammerSmash();
        }
    }

    // Event
    private void OnHurt(Entity entity, Entity attacker)
    {
        agent.weapon.Cancel();

        // Coroutine
        if (waitForHurtEndCoroutine != null)
        {
            agent.StopCoroutine(waitForHurtEndCoroutine);
        }
        // Restarting replaces any earlier wait, so only one coroutine can change the state.
        waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());
    }

    IEnumerator WaitForHurtEnd()
    {
        while (agent.isHurt)
        {
            yield return null;
        }
        agent.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
    }
}
