/*
 * A projectile that can hop between lock-on targets. On each hit it may hurt the target itself and
 * add status ailments. AimNextTarget then turns it toward the next queued target and keeps it
 * alive, or lets it be destroyed when no target is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class LollipopStick : Projectile
{
	public EntityDamageType damageType;
	public int maxLockOnTargetCount = 1;

	List<Transform> lockOnTargets;

	/// <summary>
	/// TriggerEnter calls this before it checks destroyOnHit, so the value AimNextTarget sets
	/// decides whether this hit kills the stick.
	/// </summary>
	protected override void OnHitTarget (Entity otherEntity)
	{
		if (damage <= 0 && otherEntity != null && !otherEntity.isHurt && !otherEntity.isDestroyed) {
			otherEntity.Hurt (ownerEntity, transform.position, damageType);

			if (otherEntity.statusEffectController != null) {
				ApplyStatusAilmentsToTarget (otherEntity);
			}
		}

		AimNextTarget ();

		base.OnHitTarget (otherEntity);
	}

	public void SetTargets (List<Transform> targets)
	{
		lockOnTargets = targets;
		// Trims the caller's own list in place: five targets with a maximum of 1 leave only the
		// first.
		if (lockOnTargets != null && lockOnTargets.Count > maxLockOnTargetCount) {
			lockOnTargets.RemoveRange (maxLockOnTargetCount, lockOnTargets.Count - maxLockOnTargetCount);
		}
	}

	void AimNextTarget ()
	{
		destroyOnHit = true;

		if (lockOnTargets == null || lockOnTargets.Count <= 0)
			return;
	
		var target = lockOnTargets [0];
		// A missing or inactive front target stays in the list, and the stick is destroyed on this
		// hit.
		if (target == null || !target.gameObject.activeInHierarchy)
			return;

		destroyOnHit = false;

		// reset max life duration
		elapsedTime = 0;
		// remove current target
		lockOnTargets.RemoveAt (0);
		// aim to the new target
		var direction = target.position - transform.position;
		transform.LookAt (transform.position + direction);
		velocity = transform.forward * velocity.magnitude;
	}

	protected override void ApplyStatusAilmentsToTarget (Entity otherEntity)
	{
		if (statusAilments != null && statusAilments.Count > 0) {
			if (otherEntity.statusEffectController != null) {
				if (!otherEntity.statusEffectController.HasEffect<StatusEffect_Stun> ()) {
					GameDataManager.gameData.gameStatistics.stunnedEnemyCount_LollipopStick++;
					Messenger.Broadcast ("StunEnemyWithLollipopStick");
				}

				for (int i = 0; i < statusAilments.Count; i++) {
					otherEntity.statusEffectController.AddStatusAilment (statusAilments [i], statusAilmentDuration);
				}
			}
		}
	}
}
