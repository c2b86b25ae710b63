/*
 * Base for weapons that spawn pooled projectiles. SpawnProjectile places and aims the projectile,
 * copies over the owner and its entity tag, and sets speed and life from the multipliers. It then
 * spawns any fire effect and raises ProjectileSpawnedEvent. Subclasses compare lastFiringTime with
 * firingInterval to time their shots.
 */
using System;
using UnityEngine;

public abstract class RangedWeapon : MonoBehaviour {
	public Entity ownerEntity;

	public bool autoFire = false;

	public float firingInterval = 0.5f;

	public float lastFiringTime {
		get;
		protected set;
	}

	public event Action<Projectile> ProjectileSpawnedEvent;

	public virtual void Fire ()
	{
		Fire (transform.forward);
	}
	public abstract void FireAt (Vector3 position);
	public abstract void Fire (Vector3 direction);

	protected virtual Projectile SpawnProjectile (Projectile projectilePrefab, Vector3 firingPosition, Vector3 direction, Transform fireEffectPrefab, float projectileSpeedMultiplier = 1, float projectileLifeMultiplier = 1)
	{
		// Speed is taken later from the prefab, not from the pooled instance: a prefab speed of 20
		// with multiplier 1.5 gives 30 along direction. Life multiplies the instance's current
		// value, so 1 with multiplier 2 gives 2.
		var spawnedProjectile = ObjectPool.Spawn (projectilePrefab, firingPosition);
		spawnedProjectile.transform.rotation = Quaternion.LookRotation (direction);

		// set owner
		if (ownerEntity != null) {
			spawnedProjectile.ownerEntity = ownerEntity;
			// set the same entity tag as owner
			spawnedProjectile.entityTag = ownerEntity.entityTag;
		}

		// set velocity
		spawnedProjectile.velocity = direction.normalized * projectilePrefab.velocity.magnitude * projectileSpeedMultiplier;

		// set life
		spawnedProjectile.life *= projectileLifeMultiplier;

		// spawn fire effect
		if (fireEffectPrefab != null) {
			ObjectPool.Spawn (fireEffectPrefab, firingPosition, Quaternion.identity);
		}

		var projectileSpawnedHandler = ProjectileSpawnedEvent;
		if (projectileSpawnedHandler != null) {
			projectileSpawnedHandler (spawnedProjectile);
		}

		return spawnedProjectile;
	}
}
