/*
 * Runs the shield soldier's guard state. On entry it stops the agent, hooks the hurt and
 * damage-blocked events, and swaps defenseMultiplier for guardDefenseMultiplier; end restores the
 * saved value, drops the barrier and cancels it. Each update leaves for Seek when the target, line
 * of sight or guard range is lost. It switches to ShieldAttack when the target is within
 * shieldCrashRange and the crash cooldown has run out. Otherwise it raises the barrier and creeps
 * toward the target. A blocked hit restarts a countdown that pauses the approach, and a hurt hit
 * waits out isHurt, then returns to AttackDecision.
 */
using Prime31.StateKit;
using System.Collections;
using UnityEngine;

public class EnemyCodeSoldierState_Shield_Guard : EnemyCodeSoldierState_AttackDecision
{
	private EnemyCodeSoldier_Shield agent;

	private Coroutine waitForHurtEndCoroutine;

	/// <summary>
	/// The defense value from before this state raised it; restored in end.
	/// </summary>
	private float originalDefenseMultiplier;

	/// <summary>
	/// Seconds before the soldier may advance again. It starts at 0, so the soldier advances at
	/// once, and each blocked hit sets it to guardApproachDelay.
	/// </summary>
	private float approachTargetCountdown;

	/// <summary>
	/// Computed in update and read by UpdateGuarding, which holds position while this is true.
	/// </summary>
	private bool isWithinAttackRange;



	public override void begin()
	{
		base.begin();

		agent = _context as EnemyCodeSoldier_Shield;

		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;

		agent.DamageBlockedEvent -= OnDamageBlocked;
		agent.DamageBlockedEvent += OnDamageBlocked;

		agent.movementSpeed = 0f;

		originalDefenseMultiplier = agent.defenseMultiplier;
		agent.defenseMultiplier = agent.guardDefenseMultiplier;

		approachTargetCountdown = 0f;
		isWithinAttackRange = false;
	}

	public override void end()
	{
		base.end();

		agent.HurtEvent -= OnHurt;
		agent.DamageBlockedEvent -= OnDamageBlocked;

		if (waitForHurtEndCoroutine != null)
			agent.StopCoroutine(waitForHurtEndCoroutine);

		agent.DeactivateShieldGuard();
		agent.defenseMultiplier = originalDefenseMultiplier;

		agent.shieldBarrier.Cancel();
	}

	public override void update(float deltaTime)
	{
		if (agent.shouldStayGrounded)
		{
			if (!agent.isGrounded)
			{
				// While airborne, the barrier is dropped and nothing else runs that frame.
				agent.DeactivateShieldGuard();
				return;
			}
		}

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

		Vector3 dirToTarget = agent.currentTarget.transform.position - agent.transform.position;
		dirToTarget.y = 0f;
		float planarDistanceSqrToTarget = dirToTarget.sqrMagnitude;

		// Example: with the defaults 5 and 2, the target must be nearer than 7 planar units
		// (squared, under 49).
		bool isTargetInGuardingRange = dirToTarget.sqrMagnitude < Mathf.Pow(agent.shieldGuardRange + agent.extraShieldGuardRange, 2f);
		if (!isTargetInGuardingRange)
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		// With the default crash range 2, a planar distance under 2 (squared, under 4) starts the
		// attack if the cooldown allows.
		isWithinAttackRange = planarDistanceSqrToTarget < Mathf.Pow(agent.shieldCrashRange, 2f);

		if (isWithinAttackRange && agent.IsShieldCrashCooldownCompleted())
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Shield_ShieldAttack>();
			return;
		}
		
		UpdateGuarding(deltaTime);
	}

	private void UpdateGuarding(float deltaTime)
	{
		// Raising the barrier uses up this frame; movement starts on a later update once
		// IsGuarding reports true.
		if (!agent.IsGuarding())
		{
			agent.ActivateShieldGuard();
			return;
		}

		bool moveTowardTarget = false;

		// The countdown keeps falling below zero; only whether it is at or under zero matters.
		approachTargetCountdown -= deltaTime;
		if (approachTargetCountdown <= 0f)
			moveTowardTarget = true;

		if (isWithinAttackRange)
			moveTowardTarget = false;

		agent.LookAt(agent.currentTarget.transform.position, true);

		if (moveTowardTarget)
		{
			agent.movementSpeed = agent.guardMoveSpeed;
			agent.accel = agent.guardMoveAccel;

			Vector3 accelDir = new Vector3();
			// velocityFollowTarget chooses between accelerating straight at the target on the
			// ground plane and accelerating along the current facing.
			if (_context.velocityFollowTarget)
			{
				accelDir = agent.currentTarget.transform.position - agent.transform.position;
				accelDir.y = 0f;
				accelDir.Normalize();
			}
			else
			{
				accelDir = agent.transform.forward;
			}

			// Example: accel 10 and a 0.02-second frame add 0.2 to velocity along accelDir.
			agent.velocity += accelDir * agent.accel * deltaTime;
		}
		else
		{
			// Outside an approach, velocity is zeroed so the soldier stops dead instead of
			// sliding.
			agent.movementSpeed = 0f;
			agent.velocity = Vector3.zero;
		}
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		if (waitForHurtEndCoroutine != null)
			agent.StopCoroutine(waitForHurtEndCoroutine);

		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());
	}

	private void OnDamageBlocked(Entity entity, Entity attacker)
	{
		// Each blocked hit pushes the next advance back; the default of 1 means one second of
		// standing still.
		approachTargetCountdown = agent.guardApproachDelay;
	}
	
	private IEnumerator WaitForHurtEnd()
	{
		while (agent.isHurt)
			yield return null;

		agent.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();
	}
}
