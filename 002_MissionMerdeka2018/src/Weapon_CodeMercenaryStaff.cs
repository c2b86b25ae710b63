/*
 * Staff melee weapon that forwards attack start, combo continuation and cancellation to the staff
 * animator controller. Button down requests the next hit of a running combo only while
 * currentHitCount is below 3. If no combo is running and the owner is grounded, it starts a new
 * attack and turns toward the nearest target. Setting a staff model installs its hitbox binder.
 */
using UnityEngine;

public class Weapon_CodeMercenaryStaff : CombatWeapon
{
	public EntityModelBinder modelBinder;
	public AnimatorController_CodeMercenary_Staff animatorController;


	private void Start()
	{
		if (modelBinder != null)
		{
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}
	}


	public override void StartAttack()
	{
		animatorController.StartAttack();
	}

	public override void ContinueNextHit()
	{
		animatorController.ContinueNextHit();
	}

	public override void CancelNextHit()
	{
		animatorController.CancelNextHit();
	}


	public override void OnActionButtonDown()
	{
		bool isAttacking = animatorController.isAttacking;
		if(isAttacking == true)
		{
			//Continue attack with next hit.
			if(animatorController.currentHitCount < 3)
			{
				ContinueNextHit();
			}
		}
		else if (ownerEntity.isGrounded)
		{
			//Start attack.
			StartAttack();
			isAttacking = true;

			//Immediate target.
			if (nearestTarget != null)
			{
				// A factor of 1 snaps to the target on the opening swing; the turn below then adds
				// targetLockOnRotationSpeed times deltaTime.
				LockOnTarget(nearestTarget, 1f);
			}
		}

		//Lock-on to target with rotation speed.
		if (isAttacking && nearestTarget != null)
		{
			LockOnTarget(nearestTarget, targetLockOnRotationSpeed * GameTime.deltaTime);
		}
	}

	public override void OnActionButtonPressed()
	{
	}

	public override void OnActionButtonUp()
	{
	}


	private void OnEntityModelSet(EntityModel model)
	{
		if (model == null)
		{
			return;
		}

		CodeMercenaryModel_Staff codeMercenaryModel_Staff = model as CodeMercenaryModel_Staff;
		if (codeMercenaryModel_Staff == null)
		{
			return;
		}

		EntityHitboxBinder hitboxBinder = codeMercenaryModel_Staff.hitboxBinder;
		SetHitboxBinder(hitboxBinder);
	}

}
