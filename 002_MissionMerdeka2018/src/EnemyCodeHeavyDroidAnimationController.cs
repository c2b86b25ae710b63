using UnityEngine;

/// <summary>
/// Adds the punch and rocket states to the droid animator and passes their animation events to the
/// heavy droid.
/// </summary>
public class EnemyCodeHeavyDroidAnimationController : EnemyCodeDroidAnimationController {
	private readonly int AnimState_Idle = Animator.StringToHash("Idle");

	private readonly int AnimState_HeavyPunch = Animator.StringToHash("HeavyPunch");

	private readonly int AnimState_FireRocketPunch = Animator.StringToHash("RocketPunch_Fire");

	private readonly int AnimState_RetractRocketPunch = Animator.StringToHash("RocketPunch_Retract");

	private readonly int AnimTag_RocketPunch = Animator.StringToHash("RocketPunch");

	#region Heavy punch
	public void UnleashHeavyPunch() {
		animator.Play(AnimState_HeavyPunch);
	}

	/// <summary>
	/// Cancel interacting animation
	/// </summary>
	public void CancelHeavyPunch() {
		// Both cancel methods jump straight to Idle, which also ends IsFiringRocketPunch and
		// IsUnleashingHeavyPunch.
		animator.Play(AnimState_Idle);
	}

	/// <summary>
	/// Called from animation event, when heavy punch hit window opened
	/// </summary>
	public void OnHeavyPunchHitWindow_Begin() {
		((EnemyCodeHeavyDroid)target).OnHeavyPunchHitWindow_Begin();
	}

	/// <summary>
	/// Called from animation event, when heavy punch hit window closed
	/// </summary>
	public void OnHeavyPunchHitWindow_End() {
		((EnemyCodeHeavyDroid)target).OnHeavyPunchHitWindow_End();
	}
	#endregion

	#region Rocket punch
	public void FireRocketPunch() {
		animator.Play(AnimState_FireRocketPunch);
	}

	public bool IsFiringRocketPunch() {
		// Matches by tag, so both the fire and retract states count as firing, provided they are
		// tagged RocketPunch in the animator.
		return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_RocketPunch;
	}

	public bool IsUnleashingHeavyPunch() {
		// Checks only layer 0 and only the HeavyPunch state; any transition away counts as
		// finished.
		return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_HeavyPunch;
	}

	/// <summary>
	/// Called from animation event when rocket punch fired
	/// </summary>
	public void OnReadyToActivateRocketPunch() {
		((EnemyCodeHeavyDroid)target).OnReadyToActivateRocketPunch();
	}

	public void RetractRocketPunch() {
		animator.Play(AnimState_RetractRocketPunch);
	}

	/// <summary>
	/// Cancel interacting animation
	/// </summary>
	public void CancelRocketPunch() {
		animator.Play(AnimState_Idle);
	}
	#endregion
}
