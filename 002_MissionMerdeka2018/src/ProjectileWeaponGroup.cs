/*
 * Fires every listed weapon in the same direction, and each child applies its own checks.
 */
using UnityEngine;

public class ProjectileWeaponGroup : ProjectileWeapon
{
	public ProjectileWeapon[] weapons;

	public override void Fire (Vector3 direction)
	{
		lastFiringTime = Time.time;

		for (int i = 0; i < weapons.Length; i++) {
			weapons [i].Fire (direction);
		}
	}
}
