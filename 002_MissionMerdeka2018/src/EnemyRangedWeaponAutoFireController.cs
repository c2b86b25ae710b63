/*
 * Fires the weapon in bursts at the enemy's current target. Fire opens while the target is within
 * `firingRange`, and shots are spaced by at least `firingInterval`. A burst lasts at least
 * `firingDurationMin` and stops after `firingDurationMax`, which starts a cooldown.
 */
using UnityEngine;

public class EnemyRangedWeaponAutoFireController : MonoBehaviour {

	// Initialization
	public GenericEnemy enemy;
	public RangedWeapon weapon;
	public float firingRange = 5.0f;
	public float firingInterval = 0.5f;
	public float firingDurationMin = 1f;
	public float firingDurationMax = 2f;
	public float firingCooldownDuration = 1f;

	private float elapsedFiringDuration = 0f;
	private float cooldownCountdown = 0f;
	
	void Update ()
	{
		Entity target = enemy.currentTarget;
		if (target == null)
		{
			// Losing the target resets burst progress but leaves the cooldown running.
			elapsedFiringDuration = 0f;
			return;
		}

		bool isFiring = false;

		float sqrTargetDistance = (target.transform.position - enemy.transform.position).sqrMagnitude;
		// Compares squared distances, so no square root is taken. A range of 5 compares against
		// 25.
		bool isTargetInFiringRange = sqrTargetDistance < Mathf.Pow(firingRange, 2);
		if (isTargetInFiringRange)
		{
			isFiring = true;
		}

		cooldownCountdown -= Time.deltaTime;
		if(cooldownCountdown > 0)
		{
			isFiring = false;
		}

		// Past the maximum, the burst ends and `firingCooldownDuration` must elapse before range
		// alone can start a new one.
		if(elapsedFiringDuration > firingDurationMax)
		{
			isFiring = false;
			elapsedFiringDuration = 0f;
			cooldownCountdown = firingCooldownDuration;
		}

		// A started burst keeps firing until the minimum duration, even if the target leaves range
		// or cooldown is active. With a minimum of 1 s, leaving range at 0.4 s still fires until 1
		// s.
		if(elapsedFiringDuration > 0f && elapsedFiringDuration < firingDurationMin)
		{
			isFiring = true;
		}

		if (isFiring)
		{
			elapsedFiringDuration += Time.deltaTime;

			if (Time.time > weapon.lastFiringTime + firingInterval)
			{
				weapon.Fire();
			}
		}
	}

}
