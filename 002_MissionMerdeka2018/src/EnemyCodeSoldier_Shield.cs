/*
 * Configures the shield enemy. It adds the shield decision, guard and attack states, and holds the
 * ranges, timings and defense value those states read. It wraps the barrier gadget and shield
 * weapon behind guard and crash calls.
 */
using UnityEngine;

public class EnemyCodeSoldier_Shield : EnemyCodeSoldier
{
	public Weapon_CodeSoldierShield shieldWeapon;
	public Gadget_CodeSoldierShieldBarrier shieldBarrier;

	public float shieldGuardRange = 5f;
	public float extraShieldGuardRange = 2f;
	public float shieldCrashRange = 2f;

	public float shieldCrashStandbyDuration = 2f;
	public float shieldCrashUnleashInterval = 4f;

	public float guardApproachDelay = 1f;

	public float guardMoveAccel = 10f;
	public float guardMoveSpeed = 1.5f;

	/// <summary>
	/// Swapped in for defenseMultiplier by the guard and attack states while they run.
	/// </summary>
	public float guardDefenseMultiplier = 100f;

	/// <summary>
	/// Set on each unleash. Starting at 0, the cooldown check passes once Time.time exceeds
	/// shieldCrashUnleashInterval.
	/// </summary>
	public float lastShieldCrashUnleashedTime { get; set; }



	protected override void InitializeStateMachine()
	{
		base.InitializeStateMachine();

		stateMachine.addState(new EnemyCodeSoldierState_Shield_AttackDecision());
		stateMachine.addState(new EnemyCodeSoldierState_Shield_Guard());
		stateMachine.addState(new EnemyCodeSoldierState_Shield_ShieldAttack());
	}

	/// <summary>
	/// The guard range, not the crash range, is reported as the attack range.
	/// </summary>
	public override float GetAttackRange()
	{
		return shieldGuardRange;
	}

	public bool IsGuarding()
	{
		return shieldBarrier.isActivated;
	}

	public void ActivateShieldGuard()
	{
		shieldBarrier.ToggleActive(true);
	}

	public void DeactivateShieldGuard()
	{
		shieldBarrier.ToggleActive(false);
	}

	public void ShieldCrashStandby()
	{
		shieldWeapon.ShieldCrashStandby();
	}

	public void UnleashShieldCrash()
	{
		lastShieldCrashUnleashedTime = Time.time;
		shieldWeapon.UnleashShieldCrash();
	}

	public bool IsShieldCrashCooldownCompleted()
	{
		// Example: with an interval of 4 and an unleash at 10 seconds, the next crash is allowed
		// only after 14 seconds.
		return Time.time - lastShieldCrashUnleashedTime > shieldCrashUnleashInterval;
	}

	protected override void OnKilled(Entity attacker)
	{
		base.OnKilled(attacker);

		// On death, both the weapon and the barrier are cancelled so that neither stays active.
		shieldWeapon.Cancel();
		shieldBarrier.Cancel();
	}
}
