/*
 * Extends the mercenary animator with a hammer combo and a two-phase hammer smash. Combo hits are
 * animator states tagged Attack on layer 0, and each frame Update copies that tag check into
 * isAttacking and the character controller. A state behaviour records currentHitCount and raises
 * AttackStateEnterEvent on each hit. Listeners then call ContinueNextHit or CancelNextHit to chain
 * or stop the combo.
 */
using System;
using UnityEngine;

public class AnimatorController_CodeMercenary_Hammer : AnimatorController_CodeMercenary
{
	/// <summary>
	/// A combo counts as complete once currentHitCount reaches this value.
	/// </summary>
	public const int MaxAttackHitCount = 2;

	protected static readonly int AnimState_HammerSmash_Standby = Animator.StringToHash("HammerSmash_Standby");
	protected static readonly int AnimState_HammerSmash_Unleash = Animator.StringToHash("HammerSmash_Unleash");
	protected static readonly int AnimTag_HammerSmash = Animator.StringToHash("hammerSmash");
	protected static readonly int AnimParam_HammerSmash_Cancel = Animator.StringToHash("hammerSmashCancelled");
	public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");

	private readonly int AnimParam_AttackCancelled = Animator.StringToHash("attackCancelled");
	private readonly int AnimParam_Attack = Animator.StringToHash("attack");
	private readonly int AnimTag_Attack = Animator.StringToHash("Attack");

	public EntityCharacterController playerCharacterController;
	public EntityModelBinder modelBinder;

	public bool isAttacking { get; private set; }

	public int currentHitCount { get; set; }

	public event Action AttackStateEnterEvent;

	protected override void Update()
	{
		base.Update();

		isAttacking = IsAttacking();

		if (playerCharacterController != null)
		{
			playerCharacterController.isAttacking = isAttacking;
		}
	}

	public void StartAttack()
	{
		// Clears a leftover cancel trigger first so it cannot abort the attack just requested.
		animator.ResetTrigger(AnimParam_AttackCancelled);
		animator.SetTrigger(AnimParam_Attack);
	}

	public void ContinueNextHit()
	{
		// The state behaviour clears this on each attack state entry, so it must be set again for
		// every further hit.
		animator.SetBool(AnimParam_ContinueNextHit, true);
	}

	public void CancelNextHit()
	{
		animator.SetBool(AnimParam_ContinueNextHit, false);
		animator.SetTrigger(AnimParam_AttackCancelled);
	}

	public bool IsAttacking()
	{
		// Reads layer 0 only; attack states on other layers are not seen.
		return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_Attack;
	}

	public void OnAttackStateEnter()
	{
		if (AttackStateEnterEvent != null) AttackStateEnterEvent.Invoke();
	}

	/// <summary>
	/// Replaces the base landing behaviour: the landed animation plays only when there is no
	/// movement input, and otherwise nothing happens here.
	/// </summary>
	public override void Landed(bool hasMovementInput)
	{
		if (!hasMovementInput)
		{
			animator.CrossFade(EntityAnimatorController.AnimState_Landed, 0.2f);
		}
	}

	public void HammerSmash_Standby()
	{
		// The reset comes before the crossfade so a cancel issued during an earlier smash cannot
		// end this standby.
		animator.ResetTrigger(AnimParam_HammerSmash_Cancel);
		animator.CrossFadeInFixedTime(AnimState_HammerSmash_Standby, 0.1f);
	}

	public void HammerSmash_Unleash()
	{
		// Play jumps straight to the unleash state without blending.
		animator.Play(AnimState_HammerSmash_Unleash);
	}

	public void HammerSmash_Cancel()
	{
		animator.SetTrigger(AnimParam_HammerSmash_Cancel);
	}

	public bool IsPlayingHammerSmash()
	{
		return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_HammerSmash;
	}

	public override void UpdateRun(bool isRunning)
	{
		base.UpdateRun(isRunning);

		if (syncPlanarSpeedToRunning)
		{
			var speed = planarSpeedWhenRunning;
			animator.SetFloat(AnimParam_PlanarSpeed, speed);
		}
	}
}
