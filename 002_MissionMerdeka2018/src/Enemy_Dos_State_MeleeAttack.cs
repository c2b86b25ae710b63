using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_MeleeAttack : SKState<Enemy_Dos_BossMode>
{
    private Enemy_Dos_BossMode agent;
    private AnimatorController_Dos animationController;
    private bool isExitFromAttackState;
    private float elapsedCooldownDuration;

    public override void begin()
    {
        base.begin();

        isExitFromAttackState = false;
        elapsedCooldownDuration = 0f;
        agent = _context;
        animationController = agent.animationController;
        // Unsubscribe-then-subscribe keeps exactly one handler per event across repeated entries.
        animationController.ComboAttackStateExitEvent -= OnComboAttackStateExit;
        animationController.ComboAttackStateExitEvent += OnComboAttackStateExit;
        animationController.ReadyToContinueNextHitEvent -= OnReadyToContinueNextHit;
        animationController.ReadyToContinueNextHitEvent += OnReadyToContinueNextHit;

        agent.StopVelocity();
        animationController.ToggleAlertState(true);
        agent.TogglePlasmaBlades(true);
        agent.combatWeapon.StartAttack();
        agent.EnablePerfectEvade();
    }

    public override void end()
    {
        base.end();
        animationController.ComboAttackStateExitEvent -= OnComboAttackStateExit;
        animationController.ReadyToContinueNextHitEvent -= OnReadyToContinueNextHit;
        agent.combatWeapon.CancelNextHit();
        agent.CancelPerfectEvade();
    }

    public override void update(float deltaTime)
    {
        if (agent.currentTarget != null)
        {
            agent.combatWeapon.nearestTarget = agent.currentTarget.transform;
        }

        if (agent.currentTarget == null)
        {
            Exit();
            return;
        }

        // Ends only after the combo's animator state has exited and the attack is no longer
        // playing. When powered up it chains straight into the slash beam; otherwise it waits
        // meleeAttackCooldownDuration, dropping perfect evade during that wait.
        bool isAttacking = animationController.IsAttacking();
        if (isExitFromAttackState && !isAttacking)
        {
            // Attack state exit after cooldown finished, so attack less often.
            if (_context.IsPowerUp())
            {
                _context.stateMachine.changeState<Enemy_Dos_State_PlasmaSlashBeam>();
                return;
            }

            // Uses Time.deltaTime, unlike the deltaTime the state machine passes in.
            elapsedCooldownDuration += Time.deltaTime;
            if (elapsedCooldownDuration > _context.meleeAttackCooldownDuration)
            {
                Exit();
                return;
            }
            _context.CancelPerfectEvade();
        }
    }

    private void Exit()
    {
        agent.stateMachine.changeState<Enemy_Dos_State_Standby>();
    }

    // Callbacks.

    private void OnComboAttackStateExit()
    {
        isExitFromAttackState = true;
    }

    /// <summary>
    /// Each combo hit goes on only at the animator's signal, facing the target again so the next
    /// swing tracks its movement.
    /// </summary>
    private void OnReadyToContinueNextHit()
    {
        if (agent.currentTarget == null)
        {
            return;
        }

        // Look at target's current position before each attack.
        Vector3 lookAtPosition = agent.currentTarget.transform.position;
        agent.LookAt(lookAtPosition, true);

        // Continue hitting.
        agent.combatWeapon.ContinueNextHit();
    }
}
