/*
 * Drives a simple ranged enemy each frame. Update returns early while the enemy is hurt,
 * immobilized, outside the Started game state or off-screen; otherwise it runs UpdateAction,
 * UpdateMovement and UpdateAnimator in that order. UpdateAction decides whether to move and fire,
 * UpdateVelocity turns that decision into acceleration or drag, and UpdateAnimator derives walking
 * from the resulting velocity. Shooting comes in bursts: after a start delay it fires at most once
 * per firingInterval for firingDuration seconds, then cools down. The visibility callbacks turn
 * the animator and weapon off while the enemy is unseen.
 */
using UnityEngine;

public class EnemyCodeDrone : GenericEnemy {
	public Animator animator;

	public ProjectileWeapon weapon;

	public bool canFly;

	/// <summary>
	/// Reset to false at the start of every UpdateAction and set again only when there is somewhere
	/// to go, so by default UpdateVelocity brakes.
	/// </summary>
	protected bool shouldMove;

	/// <summary>
	/// Latched when the target first gets within range and angle, and cleared only when it leaves
	/// range or sight, so startShootTime marks when the current engagement began.
	/// </summary>
	protected bool startShooting;

	protected float startShootTime;

	protected float elapsedFiringDuration;

	/// <summary>
	/// Seconds of cooldown left after a burst. It only ticks down while the drone is aimed, in
	/// range and past the start delay.
	/// </summary>
	protected float firingCooldownCountdown;

	protected readonly int AnimState_Hurt = Animator.StringToHash("Hurt");

	protected readonly int AnimState_Shoot = Animator.StringToHash("Shoot");

	protected readonly int AnimParam_Walking = Animator.StringToHash("walking");

	//Variables for moving
	public float accel = 10f;

	public float maxSpeed = 10f;

	public float drag = 10f;

	public float reachedDestinationDistance = 1f;

	//Variables for attacking
	public float attackRange = 100f;

	/// <summary>
	/// A cosine threshold against transform.forward: 0.7 accepts targets up to roughly 45 degrees
	/// either side of facing.
	/// </summary>
	public float minAttackDirectionDot = 0.7f;

	public float firingInterval = 0.5f;

	public float firingCoolDownDuration = 1f;

	public float firingDuration = 1.5f;

	public float startShootDelay = 0.5f;

	protected override void Update() {
		if(isHurt) {
			return;
		}

		if(isImmobilize) {
			return;
		}

		if(Singleton<GameManager>.instance.gameState != GameState.Started) {
			return;
		}

		if(mainRenderer != null && updateWhenVisibleOnly) {
			if(!mainRenderer.isVisible) {
				return;
			}
		}

		base.Update();

		UpdateAction();

		UpdateMovement();

		UpdateAnimator();
	}

	protected override void OnVisible(VisibilityEventRelay sender) {
		base.OnVisible(sender);

		if(animator != null) {
			animator.enabled = true;
		}

		if(weapon != null) {
			weapon.enabled = true;
		}
	}

	protected override void OnInvisible(VisibilityEventRelay sender) {
		base.OnInvisible(sender);

		if(animator != null) {
			animator.enabled = false;
		}

		if(weapon != null) {
			weapon.enabled = false;
		}
	}

	protected virtual void ReturnToOrigin() {
		if(currentTargetPosition != null) {
			LookAt(startPosition, true);

			Vector3 direction = startPosition - transform.position;
			direction.y = 0f;
			// Compares squared distances on the XZ plane to avoid a square root. With
			// reachedDestinationDistance 1, the return ends within 1 unit horizontally.
			if(direction.sqrMagnitude <= Mathf.Pow(reachedDestinationDistance, 2)) {
				// Destinatation reached
				shouldMove = false;

				// Restoring startRotation and clearing currentTargetPosition ends the return, so
				// later UpdateAction calls skip this branch.
				transform.rotation = startRotation;
				currentTargetPosition = null;
			}
			else {
				shouldMove = true;
			}
		}
	}

	protected virtual void UpdateAction() {
		shouldMove = false;

		// With no target but a remembered position, the drone heads home instead. UpdateVelocity
		// is still called so that it accelerates or brakes on this path too.
		if(currentTarget == null && currentTargetPosition.HasValue) {
			ReturnToOrigin();
			UpdateVelocity();
			return;
		}

		if(canFly || isGrounded) {
			if(currentTargetPosition.HasValue) {
				shouldMove = true;

				LookAt(currentTargetPosition.Value, true);

				if(weapon != null) {
					if(currentTarget != null) {
						Vector3 vectorToTarget = currentTarget.transform.position - transform.position;
						vectorToTarget.y = 0f;
						// Attacking needs both horizontal range and line of sight. If either is
						// missing, shouldMove stays true and the drone keeps closing in.
						if(vectorToTarget.sqrMagnitude < attackRange * attackRange && IsTargetInLineOfSight(currentTarget.transform)) {
							// In attack range, standby the move and start attacking
							shouldMove = false;

							float dot = Vector3.Dot(vectorToTarget.normalized, transform.forward);
							if(dot > minAttackDirectionDot) {
								// In attack angle
								if(!startShooting) {
									startShooting = true;
									startShootTime = Time.time;
								}

								// Example with defaults: the target enters the cone at t=10, so
								// the first shot comes after t=10.5. Shots follow at most every
								// 0.5s until 1.5s of firing time has built up, then 1s of cooldown
								// follows.
								if(Time.time - startShootTime > startShootDelay) {
									// Start attacking after delay
									if(firingCooldownCountdown > 0f) {
										// On cooling down, can't attack
										firingCooldownCountdown -= Time.deltaTime;
									}
									else {
										// Shoot
										if(Time.time - weapon.lastFiringTime > firingInterval) {
											// The interval is measured from the weapon's own
											// lastFiringTime, not from a field on this class.
											Shoot();
										}

										elapsedFiringDuration += Time.deltaTime;
										if(elapsedFiringDuration > firingDuration) {
											// Fired enough bullets, start cooling down
											elapsedFiringDuration = 0f;
											firingCooldownCountdown = firingCoolDownDuration;
										}
									}
								}
							}
						}
						else {
							startShooting = false;
						}
					}
				}
			}
		}

		UpdateVelocity();
	}

	protected virtual void UpdateVelocity() {
		if(!shouldMove) {
			// Apply drag to decelerate
			Vector3 forcePenalty = velocity * drag * GameTime.deltaTime;
			// If drag times deltaTime exceeds 1, subtracting would reverse the velocity, so it is
			// zeroed instead. With drag 10, that happens for frames longer than 0.1s.
			if(forcePenalty.sqrMagnitude > velocity.sqrMagnitude) {
				velocity = Vector3.zero;
			}
			else {
				velocity -= forcePenalty;
			}
		}
		else {
			// Accelerate
			velocity += transform.forward * accel * GameTime.deltaTime;

			// Clamp to max speed
			if(velocity.sqrMagnitude > maxSpeed * maxSpeed) {
				// Keeps the direction but caps the magnitude at maxSpeed, vertical component
				// included.
				velocity = velocity.normalized * maxSpeed;
			}
		}
	}

	/// <summary>
	/// Update animation state
	/// </summary>
	protected virtual void UpdateAnimator() {
		bool walking = false;
		if(canFly || isGrounded) {
			// A squared-speed threshold of 0.01 means a speed of 0.1, so drag's slow tail does not
			// keep the walk animation on.
			if(velocity.sqrMagnitude > 0.01f) {
				walking = true;
			}
		}

		// Skipped while OnInvisible has the animator disabled.
		if(animator != null && animator.enabled) {
			animator.SetBool(AnimParam_Walking, walking);
		}
	}

	protected virtual Vector3 GetFiringDirection() {
		return transform.forward;
	}

	protected virtual void Shoot() {
		weapon.Fire(GetFiringDirection());

		if(animator != null) {
			animator.Play(AnimState_Shoot);
		}
	}

	public override void OnHurt(Entity attacker, bool shouldCancelAction) {
		base.OnHurt(attacker, shouldCancelAction);

		if(animator != null) {
			animator.Play(AnimState_Hurt);
		}
	}
}
