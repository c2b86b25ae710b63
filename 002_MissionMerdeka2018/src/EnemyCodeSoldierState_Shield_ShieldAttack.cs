/*
 * Runs the shield crash attack. On entry the soldier stops, takes guardDefenseMultiplier and
 * enters crash standby. It faces the target until shieldCrashStandbyDuration has elapsed, then
 * unleashes once. After that it waits for the animator to leave states tagged shieldCrash, then
 * goes to AttackDecision. Losing the target or line of sight goes to Seek. A hurt cancels the
 * shield weapon and returns to AttackDecision when the hurt ends. end restores defense and cancels
 * the weapon.
 */
using Prime31.StateKit;
using System.Collections;
using UnityEngine;

public class EnemyCodeSoldierState_Shield_ShieldAttack : SKState<EnemyCodeSoldier>
{
	private EnemyCodeSoldier_Shield agent;
	private AnimatorController_CodeSoldier_Shield animationController;

	private float originalDefenseMultiplier;

	private float elapsedStandbyTime;

	/// <summary>
	/// Set once the crash is released; from then on, update only watches the animation.
	/// </summary>
	private bool isShieldAttackUnleashed;

	private Coroutine waitForHurtEndCoroutine;



	public override void begin()
	{
		base.begin();

		agent = _context as EnemyCodeSoldier_Shield;
		animationController = agent.animationController as AnimatorController_CodeSoldier_Shield;

		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;

		agent.movementSpeed = 0f;

		originalDefenseMultiplier = agent.defenseMultiplier;
		agent.defenseMultiplier = agent.guardDefenseMultiplier;

		agent.ShieldCrashStandby();

		elapsedStandbyTime = 0f;

		isShieldAttackUnleashed = false;
	}

	public override void end()
	{
		base.end();

		agent.HurtEvent -= OnHurt;

		if (waitForHurtEndCoroutine != null)
			agent.StopCoroutine(waitForHurtEndCoroutine);

		agent.defenseMultiplier = originalDefenseMultiplier;

		agent.shieldWeapon.Cancel();
	}

	public override void update(float deltaTime)
	{
		if (agent.currentTarget == null)
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		if (!agent.IsTargetInLineOfSight(agent.currentTarget.transform))
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		if (isShieldAttackUnleashed)
		{
			// The state lasts exactly as long as the animator's current state carries the
			// shieldCrash tag.
			if (!animationController.IsPlayingShieldCrash())
				agent.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();

			return;
		}

		elapsedStandbyTime += deltaTime;
		agent.LookAt(agent.currentTarget.transform.position, true);

		// Example: with a 2-second standby and 0.5-second updates, the crash is unleashed on the
		// fourth update.
		if (elapsedStandbyTime >= agent.shieldCrashStandbyDuration)
		{
			isShieldAttackUnleashed = true;
			agent.UnleashShieldCrash();
		}
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		agent.shieldWeapon.Cancel();

		if (waitForHurtEndCoroutine != null)
			agent.StopCoroutine(waitForHurtEndCoroutine);

		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());
	}

	private IEnumerator WaitForHurtEnd()
	{
		while (agent.isHurt)
			yield return null;

		agent.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();
	}
}
