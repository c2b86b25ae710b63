/*
 * Melee combo weapon that passes the start, continue and cancel attack calls to an animator that
 * implements `IComboAttackAnimator`. It also rebinds the weapon's hitboxes to each model the model
 * binder selects.
 */
using UnityEngine;

public class Weapon_DosCombatSuit : CombatWeapon {

	// References
	public EntityModelBinder modelBinder;
	public EntityAnimatorController animatorController;

	private IComboAttackAnimator attackAnimatorController;

	void Start()
	{
		// `animatorController` must implement `IComboAttackAnimator`. Otherwise the `as` cast
		// gives null, and every attack method dereferences it.
		attackAnimatorController = animatorController as IComboAttackAnimator;
		if(modelBinder!=null)
		{
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			// Called directly once, so the currently selected model is bound without waiting for
			// the event.
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}

	}

	public override void StartAttack()
	{
		attackAnimatorController.StartComboAttack();
	}

	public override void ContinueNextHit()
	{
		attackAnimatorController.ContinueNextHit();
	}

	public override void CancelNextHit()
	{
		attackAnimatorController.CancelNextHit();
	}

	public override void OnActionButtonDown ()
	{
		bool isAttacking = attackAnimatorController.IsAttacking();

		// A press during an attack queues the next combo hit. Otherwise a new combo starts only
		// when the owner is grounded.
		if (isAttacking)
		{
			attackAnimatorController.ContinueNextHit();
		}
		else
		{
			if (ownerEntity.isGrounded)
			{
				attackAnimatorController.StartComboAttack();

				isAttacking = true;

				if(nearestTarget != null)
				{
					// The opening lock-on passes 1 rather than the per-frame value used below.
					LockOnTarget(nearestTarget, 1f);
				}
			}
		}

		// While attacking, each press also turns toward the nearest target by
		// `targetLockOnRotationSpeed` scaled by the frame time.
		if (isAttacking && nearestTarget != null)
		{
			LockOnTarget(nearestTarget, targetLockOnRotationSpeed * GameTime.deltaTime);
		}
	}

	public override void OnActionButtonPressed ()
	{
	}

	public override void OnActionButtonUp ()
	{
	}

	void OnEntityModelSet(EntityModel model)
	{
		// A null model is ignored, leaving the previous hitbox binding in place.
		if(model == null) return;

		EntityHitboxBinder hitboxBinder = model.GetComponent<EntityHitboxBinder>();

		SetHitboxBinder(hitboxBinder);
	}
}
