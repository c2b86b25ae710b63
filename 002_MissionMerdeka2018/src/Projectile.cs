/*
 * Base class for the projectiles here: an Entity that counts its life each frame, can move by its
 * own velocity, and handles trigger hits. TriggerEnter skips dead projectiles, trigger colliders,
 * the owner, ignored collisions and projectiles from the same owner. It then applies damage,
 * knockback and ailments according to tags, raises HitTargetEvent through OnHitTarget, and kills
 * itself if destroyOnHit is set. Kill and OnDisable reset the life timer so the projectile can be
 * reused.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using System.Collections.Generic;

public class Projectile : Entity
{
#region Fields
	public bool autoDestroy = true;
	public float life = 1f;
	public int damage = 1;
	public Vector3 damageForce = new Vector3 (0f, 0f, 10f);
	public ForceMode forceMode;
	public bool forceDirectionFollowVelocity = true;
	public bool breakDefense;
	public bool ignoreDamageForceY;
	public bool destroyOnHit = true;
	public bool dontHitProjectileFromSameOwner = true;

	public Transform hitEffectPrefab;
	public bool spawnHitEffectOnTarget;

	public bool autoMove;

	public Entity ownerEntity;
	public List<StatusAilmentType> statusAilments = new List<StatusAilmentType> ();
	public float statusAilmentDuration = 1f;

	protected float elapsedTime = 0;
	protected float deltaTime;

	protected TimeScaleController _timeScaleController;

	/// <summary>
	/// FormerlySerializedAs lets Unity load values serialized under the name velocity into this
	/// field.
	/// </summary>
	[SerializeField]
	[FormerlySerializedAs("velocity")]
	protected Vector3 _velocity;
#endregion

#region Actions
	public event Action<Entity> HitTargetEvent;
#endregion

#region Properties
	public override Vector3 velocity {
		get {
			return _velocity;
		}
		set {
			_velocity = value;
		}
	}

	/// <summary>
	/// Example: damage 2, own multiplier 1 and owner multiplier 1.5 give RoundToInt(3) = 3.
	/// </summary>
	protected int finalDamage {
		get {
			float ownerMultiplier = 1;
			if (ownerEntity != null) {
				ownerMultiplier = ownerEntity.attackMultiplier;
			}
			return Mathf.RoundToInt (damage * attackMultiplier * ownerMultiplier);
		}
	}
#endregion

	protected virtual void Start ()
	{
		_timeScaleController = GetComponent<TimeScaleController> ();
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();

		elapsedTime = 0; // reset for next time pool
		ResetStats ();
	}

	protected virtual void Update ()
	{
		// When a TimeScaleController is present, its clamped delta replaces the global one.
		// Subclasses such as BounceBall also move by this deltaTime.
		deltaTime = GameTime.deltaTime;
		if (_timeScaleController != null) {
			deltaTime = GameTime.ClampDeltaTime (_timeScaleController.deltaTime);
		}
		elapsedTime += deltaTime;

		if (autoDestroy && elapsedTime >= life) {
			Kill ();
		} else if (autoMove) {
			transform.position += velocity * deltaTime;
		}
	}

	#region Public Methods

	public override void Kill (Entity attacker, bool showDestructionEffect = true)
	{
		base.Kill (attacker, showDestructionEffect);
		elapsedTime = 0;
	}

	public virtual void TriggerEnter (Collider otherCollider, bool ignoreTriggerCollider = true)
	{
		if (hp <= 0) {
			return;
		}

		if (ignoreTriggerCollider && otherCollider.isTrigger) {
			return;
		}

		if (ownerEntity != null && otherCollider.gameObject == ownerEntity.gameObject) {
			return;
		}

		var otherEntity = otherCollider.GetComponent<Entity> ();
		if (otherEntity != null) {
			if (ownerEntity != null) {
				// Ignored collisions notify the target and return before destroyOnHit is checked,
				// so the projectile flies on.
				if (otherEntity.ShouldIgnoreDamageCollision (ownerEntity.gameObject)) {
					otherEntity.OnDamagePassedBy (ownerEntity);
					return;
				}
			} else if (otherEntity.ShouldIgnoreDamageCollision (gameObject)) {
				otherEntity.OnDamagePassedBy (this);
				return;
			}

			if (dontHitProjectileFromSameOwner && otherEntity is Projectile) {
				var otherProjectile = (Projectile)otherEntity;
				if (ownerEntity != null && otherProjectile.ownerEntity == ownerEntity) {
					return; // don't apply damage if the other projectile was from the same owner
				}
			}

			// Damage needs the owner's tag to differ from the target's. RangedWeapon copies the
			// owner's tag onto the projectile, so a shot hurts targets with another tag but not
			// its own, while two Untagged entities still damage each other.
			if (ownerEntity == null || ownerEntity.entityTag != otherEntity.entityTag) {
				if (entityTag != otherEntity.entityTag
				    || (entityTag.Equals (EntityTag.Untagged) &&
				    otherEntity.entityTag.Equals (EntityTag.Untagged))) {
					otherEntity.ApplyDamage (finalDamage, transform.position, ownerEntity, breakDefense);
 				}

				Vector3 direction;
				// Only the size of damageForce is used. (0,0,10) gives a push of 10 along the
				// velocity, or along the line from projectile to target when the projectile is not
				// moving.
				if (forceDirectionFollowVelocity && velocity.sqrMagnitude > 0f) {
					direction = velocity.normalized;
				} else {
					direction = (otherCollider.transform.position - transform.position).normalized;
				}

				Vector3 finalDamageForce = direction * damageForce.magnitude;
				if (ignoreDamageForceY) {
					finalDamageForce.y = 0;
				}

				// add damage force to the other entity if it’s not invulnerable
				if (otherEntity.isHurt) {
					// Force and ailments go only to targets that the damage left hurt.
					otherEntity.AddForce (finalDamageForce, forceMode);
					ApplyStatusAilmentsToTarget (otherEntity);
				}

				OnHitTarget (otherEntity);
			}
		}

		// This runs for any collider that got past the early returns, walls included.
		if (destroyOnHit) {
			Kill ();
		}

		// Hit effects show for colliders without an Entity, or for entities whose tag differs from
		// the owner's. With no owner, hits on entities show no effect.
		if (otherEntity == null || (ownerEntity != null && otherEntity.entityTag != ownerEntity.entityTag)) {
			if (hitEffectPrefab != null) {
				var effectPosition = transform.position;
				if (spawnHitEffectOnTarget) {
					effectPosition = otherCollider.transform.position;
				}

				ObjectPool.Spawn (hitEffectPrefab, effectPosition);
			}
		}
	}
	#endregion

	#region Methods
	protected virtual void ApplyStatusAilmentsToTarget (Entity otherEntity)
	{
		if (statusAilments != null && statusAilments.Count > 0) {
			if (otherEntity.statusEffectController != null) {
				for (int i = 0; i < statusAilments.Count; i++) {
					otherEntity.statusEffectController.AddStatusAilment (statusAilments [i], statusAilmentDuration);
				}
			}
		}
	}

	protected virtual void OnTriggerEnter (Collider otherCollider)
	{
		TriggerEnter (otherCollider);
	}

	protected virtual void OnHitTarget (Entity otherEntity)
	{
		if (HitTargetEvent != null) {
			HitTargetEvent (otherEntity);
		}
	}
	#endregion
}
