/*
 * Fires a projectile prefab from a firing point, either on demand or by itself every
 * firingInterval when autoFire is set. Fire does nothing while the component is disabled, and
 * ProjectileWeaponTrigger uses that to switch the weapon on and off.
 */
using UnityEngine;

public class ProjectileWeapon : RangedWeapon
{
	public Projectile projectilePrefab;
	public Transform firingPoint;
	public Transform fireEffectPrefab;

	public bool randomizeFiringPosition = false;
	public Vector3 randomFiringPositionOffset;

	public float projectileSpeedMultiplier = 1;
	public float projectileLifeMultiplier = 1;

	protected virtual void OnEnable ()
	{
	}

	protected virtual void Update ()
	{
		if (autoFire && (Time.time - lastFiringTime > firingInterval)) {
			Fire ();
		}
	}

	public override void FireAt (Vector3 position)
	{
		var firingDirection = position - firingPoint.position;
		Fire (firingDirection);
	}

	public override void Fire (Vector3 direction)
	{
		if (!this.enabled)
			return;

		lastFiringTime = Time.time;

		// get the firing point
		var position = firingPoint.position;

		// calculate random firing position
		if (randomizeFiringPosition) {
			// Each axis is drawn within plus or minus its offset in the firing point's local
			// space. An offset of (0.5, 0, 0) moves the shot up to 0.5 units along the point's
			// local x.
			Vector3 offsetPosition = new Vector3 ();
			offsetPosition.x = Random.Range (-randomFiringPositionOffset.x, randomFiringPositionOffset.x);
			offsetPosition.y = Random.Range (-randomFiringPositionOffset.y, randomFiringPositionOffset.y);
			offsetPosition.z = Random.Range (-randomFiringPositionOffset.z, randomFiringPositionOffset.z);
			position += firingPoint.rotation * offsetPosition;
		}

		SpawnProjectile (projectilePrefab, position, direction, fireEffectPrefab, projectileSpeedMultiplier, projectileLifeMultiplier);
	}
}
