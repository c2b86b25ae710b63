/*
 * Moves a fist projectile through an out-and-back cycle. Activate sends it forward at firingSpeed,
 * steering toward target once the base elapsedTime passes aimDelay. It flies until firingDuration
 * runs out or it hits something other than its owner. BeginRetracking then disables its collider
 * and steers it back to holder. When it is both at the holder and aligned with it, it deactivates
 * and raises RetractFinishedEvent. Velocity is set here before base.Update runs each frame.
 */
using System;
using UnityEngine;

public class RocketPunch : Projectile {
	public float firingSpeed = 20f;

	public float targetAimSpeed = 20f;

	public float aimDelay = 0.3f;

	public float firingDuration = 2f;

	public float retractSpeed = 20f;

	public float retractAimSpeed = 10f;

	public float rotationAlignmentSpeed = 10f;

	public float rotationAlignmentDistance = 3f;

	public float reachHolderDistance = 0.1f;

	public float reachHolderAngle = 1f;

	public Transform holder;

	public ParticleSystem boosterEffect;

	public Transform target;

	public Transform targetHitEffectPrefab;

	public event Action RetractFinishedEvent;

	public bool isActivated { get; private set; }

	/// <summary>
	/// Once true, it stays true until the next Activate, so the fist never goes back to chasing.
	/// </summary>
	private bool isRetracking;

	private float elapsedFiringTime;

	private Collider _collider;

	protected override void Awake() {
		base.Awake();

		_collider = GetComponent<Collider>();
	}

	protected override void Update() {
		if(!isActivated) {
			return;
		}

		if(!isRetracking) {
			elapsedFiringTime += Time.deltaTime;
			// Checked before the update is chosen, so the frame the timer runs out already steers
			// home.
			if(elapsedFiringTime >= firingDuration) {
				BeginRetracking();
			}
		}

		if(isRetracking) {
			UpdateRetracking();
		}
		else {
			UpdateTargetTracking();
		}

		base.Update();
	}

	private void UpdateTargetTracking() {
		// The target must be active in the hierarchy; otherwise the fist stops turning and flies
		// straight.
		if(elapsedTime > aimDelay && target != null && target.gameObject.activeInHierarchy) {
			Vector3 direction = target.position - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation(direction);
			// The Lerp factor is speed times deltaTime, so each frame closes a fraction of the
			// remaining turn: 20 * 0.016 is about 0.32 at 60 fps.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, targetAimSpeed * Time.deltaTime);
		}

		velocity = transform.forward * firingSpeed;
	}

	private void UpdateRetracking() {
		Vector3 holderDirection = holder.position - transform.position;
		float distanceToHolderSq = holderDirection.sqrMagnitude;
		// Within rotationAlignmentDistance the fist matches the holder's rotation; farther out it
		// turns to face the holder at retractAimSpeed.
		bool closeToHolder = distanceToHolderSq < Mathf.Pow(rotationAlignmentDistance, 2);

		Quaternion targetRotation = Quaternion.identity;
		float rotationAlignmentSpeed = 0f;
		if(closeToHolder) {
			targetRotation = holder.rotation;
			rotationAlignmentSpeed = this.rotationAlignmentSpeed;
		}
		else {
			targetRotation = Quaternion.LookRotation(holderDirection);
			rotationAlignmentSpeed = retractAimSpeed;
		}

		bool reachRotation = Quaternion.Angle(transform.rotation, targetRotation) <= reachHolderAngle;
		if(reachRotation) {
			transform.rotation = targetRotation;
		}
		else {
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationAlignmentSpeed * Time.deltaTime);
		}

		bool reachedHolder = distanceToHolderSq <= Mathf.Pow(reachHolderDistance, 2);
		if(reachedHolder) {
			transform.position = holder.position;
			velocity = Vector3.zero;
		}
		else if(closeToHolder) {
			// Close in, speed scales with the remaining offset, so the fist slows as it arrives:
			// 0.5 units away at retractSpeed 20 gives 10 units/s.
			velocity = holderDirection * retractSpeed;
		}
		else {
			velocity = transform.forward * retractSpeed;
		}

		// Finishing needs both distance within reachHolderDistance and angle within
		// reachHolderAngle; until the angle is reached, the position is snapped each frame.
		if(reachedHolder && reachRotation) {
			OnRetractFinished();
		}
	}

	protected override void OnHitTarget(Entity otherEntity) {
		base.OnHitTarget(otherEntity);

		// Hits on the owner do not turn the fist back.
		if(otherEntity != ownerEntity) {
			BeginRetracking();

			if(targetHitEffectPrefab != null) {
				ObjectPool.Spawn(targetHitEffectPrefab, transform.position);
			}
		}
	}

	public void Activate() {
		isActivated = true;
		gameObject.SetActive(true);
		_collider.enabled = true;
		elapsedFiringTime = 0f;
		isRetracking = false;
		boosterEffect.Play();
	}

	public void Deactivate() {
		isActivated = false;
		boosterEffect.Stop();
		gameObject.SetActive(false);
	}

	private void BeginRetracking() {
		if(isRetracking) {
			return;
		}

		isRetracking = true;
		_collider.enabled = false;
		boosterEffect.Stop();
	}

	private void OnRetractFinished() {
		Deactivate();

		if(RetractFinishedEvent != null) {
			RetractFinishedEvent();
		}
	}
}
