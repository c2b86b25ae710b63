/*
 * Adds shield behaviour to the soldier animator: a guarding bool, and a shield-crash sequence of
 * standby crossfade, unleash and cancel trigger. It also checks the base layer's state tag.
 * UpdateRun substitutes a separate planar speed while guarding.
 */
using UnityEngine;

public class AnimatorController_CodeSoldier_Shield : AnimatorController_CodeSoldier
{
	protected static readonly int AnimState_ShieldCrash_Standby = Animator.StringToHash("ShieldCrash_Standby");
	protected static readonly int AnimState_ShieldCrash_Unleash = Animator.StringToHash("ShieldCrash_Unleash");

	protected static readonly int AnimTag_ShieldCrash = Animator.StringToHash("shieldCrash");

	protected static readonly int AnimParam_ShieldCrash_Cancel = Animator.StringToHash("shieldCrashCancelled");
	protected static readonly int AnimParam_IsGuarding = Animator.StringToHash("isGuarding");

	public EntityModelBinder modelBinder;

	public float planarSpeedWhenGuarding = 1f;



	/// <summary>
	/// Landing crossfades to the landed state only when there is no movement input. With input, the
	/// animator is left as it is.
	/// </summary>
	public override void Landed(bool hasMovementInput)
	{
		if (!hasMovementInput)
			animator.CrossFade(AnimState_Landed, 0.2f);
	}

	public bool IsGuarding()
	{
		return animator.GetBool(AnimParam_IsGuarding);
	}

	public void ToggleGuarding(bool value)
	{
		animator.SetBool(AnimParam_IsGuarding, value);
	}

	public void ShieldCrash_Standby()
	{
		// Clearing a leftover cancel trigger first stops an earlier ShieldCrash_Cancel from
		// aborting this new standby at once.
		animator.ResetTrigger(AnimParam_ShieldCrash_Cancel);
		animator.CrossFadeInFixedTime(AnimState_ShieldCrash_Standby, 0.1f);
	}
	
	public void ShieldCrash_Unleash()
	{
		animator.Play(AnimState_ShieldCrash_Unleash);
	}

	public void ShieldCrash_Cancel()
	{
		animator.SetTrigger(AnimParam_ShieldCrash_Cancel);
	}

	public bool IsPlayingShieldCrash()
	{
		// Only layer 0's current state is checked. The shield attack state polls this to know when
		// the crash animations are over.
		return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_ShieldCrash;
	}

	public override void UpdateRun(bool isRunning)
	{
		base.UpdateRun(isRunning);

		if (syncPlanarSpeedToRunning)
		{
			// Example: while guarding with planarSpeedWhenGuarding 1, the animator gets 1 instead
			// of planarSpeedWhenRunning.
			float planarSpeed = IsGuarding() ? planarSpeedWhenGuarding : planarSpeedWhenRunning;

			animator.SetFloat(AnimParam_PlanarSpeed, planarSpeed);
		}
	}
}
