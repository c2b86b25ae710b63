/*
 * Hammer mercenary enemy. It registers the hammer decision, combo and smash states, exposes the
 * range and smash timing values, and forwards smash and cancel calls to its hammer weapon.
 */
using UnityEngine;

public class EnemyCodeMercenary_Hammer : EnemyCodeMercenary
{
	public Weapon_CodeMercenaryHammer weapon;

	public float attackRange = 3f;

	public float hammerSmashRange = 2f;
	public float hammerSmashStandbyDuration = 2f;
	public float hammerSmashUnleashInterval = 4f;

	/// <summary>
	/// Starts at 0, so the first cooldown check passes once game time exceeds
	/// hammerSmashUnleashInterval.
	/// </summary>
	public float lastHammerSmashUnleashedTime { get; set; }

	protected override void InitializeStateMachine()
	{
		base.InitializeStateMachine();

		stateMachine.addState(new EnemyCodeMercenaryState_Hammer_AttackDecision());
		stateMachine.addState(new EnemyCodeMercenaryState_Hammer_Attack());
		stateMachine.addState(new EnemyCodeMercenaryState_Hammer_HammerSmash());
	}

	public override float GetAttackRange()
	{
		return attackRange;
	}

	public void HammerSmashStandby()
	{
		weapon.HammerSmashStandby();
	}

	public void UnleashHammerSmash()
	{
		// The time is stamped before unleashing so the cooldown counts from this smash.
		lastHammerSmashUnleashedTime = Time.time;
		weapon.UnleashHammerSmash();
	}

	public bool IsHammerSmashCooldownCompleted()
	{
		// With an interval of 4, a smash at t=10 allows the next one after t=14.
		return Time.time - lastHammerSmashUnleashedTime > hammerSmashUnleashInterval;
	}

	protected override void OnKilled(Entity attacker)
	{
		base.OnKilled(attacker);

		// Cancels the weapon after the base kill handling, so no attack carries on after the
		// entity is killed.
		weapon.Cancel();
	}
}
