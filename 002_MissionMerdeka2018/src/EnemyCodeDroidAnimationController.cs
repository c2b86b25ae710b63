/*
 * Wraps a droid's Animator. UpdateAnimator copies the target's movement speed and grounded flag
 * into animator parameters, and the other methods start hurt, shoot and grenade states by cached
 * hashes. The shooting flag lives only in the animator's bool parameter, so IsShooting reads back
 * whatever StartShoot or EndShoot last set. The Raise methods forward animation moments to grenade
 * event subscribers; the completion event is raised by EnemyCodeDroidAnimationStateMachine when
 * ThrowGrenade exits.
 */
using System;
using UnityEngine;

public class EnemyCodeDroidAnimationController : MonoBehaviour {
	public event Action ThrowOutGrenadeAnimationEvent;

	public event Action ThrowGrenadeAnimationCompletedEvent;

	public EnemyCodeDroid target;

	public Animator animator;

	/// <summary>
	/// The hashes must match state and parameter names in the Animator Controller, or Play and Set
	/// calls find nothing.
	/// </summary>
	private readonly int AnimState_Hurt = Animator.StringToHash("Hurt");

	private readonly int AnimState_Shoot_Begin = Animator.StringToHash("Shoot_Begin");

	private readonly int AnimState_ThrowGrenade = Animator.StringToHash("ThrowGrenade");

	private readonly int AnimParam_MovementSpeed = Animator.StringToHash("movementSpeed");

	private readonly int AnimParam_Shooting = Animator.StringToHash("shooting");

	private readonly int AnimParam_IsGrounded = Animator.StringToHash("isGrounded");

	public int shootAnimationLayer = 1;

	public float shootAnimationCrossFadeDuration = 0.1f;

	public virtual void UpdateAnimator() {
		animator.SetFloat(AnimParam_MovementSpeed, target.movementSpeed);
		animator.SetBool(AnimParam_IsGrounded, target.isGrounded);
	}

	/// <summary>
	/// Start shooting animation (called in animation event)
	/// </summary>
	public void StartShoot() {
		// Blends into the shoot state on shootAnimationLayer, which is 1 by default, so the base
		// layer keeps playing movement.
		animator.CrossFade(AnimState_Shoot_Begin, shootAnimationCrossFadeDuration, shootAnimationLayer);
		animator.SetBool(AnimParam_Shooting, true);
	}

	/// <summary>
	/// End shooting animation (called in animation event)
	/// </summary>
	public void EndShoot() {
		animator.SetBool(AnimParam_Shooting, false);
	}

	public bool IsShooting() {
		return animator.GetBool(AnimParam_Shooting);
	}

	public void StartHurt() {
		animator.Play(AnimState_Hurt);
	}

	public void ThrowGrenade() {
		animator.CrossFade(AnimState_ThrowGrenade, 0.2f);
	}

	public void RaiseThrowOutGrenadeAnimationEvent() {
		if(ThrowOutGrenadeAnimationEvent != null) {
			ThrowOutGrenadeAnimationEvent();
		}
	}

	public void RaiseThrowGrenadeAnimationCompletedEvent() {
		if(ThrowGrenadeAnimationCompletedEvent != null) {
			ThrowGrenadeAnimationCompletedEvent();
		}
	}
}
