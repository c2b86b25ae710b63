/*
 * Leader melee weapon that forwards attack start, combo continuation and cancellation to the
 * leader animator controller. On button down it continues a running combo while fewer than 3 hits
 * have played, or starts one when the owner is grounded. It then turns the owner toward the
 * nearest target. Setting a leader model installs its hitbox binder.
 */
using UnityEngine;

public class WeaponMelee_CodeMercenaryLeader : CombatWeapon
{
	public EntityModelBinder modelBinder;
	public AnimatorController_CodeMercenary_Leader animatorController;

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
		if (isAttacking == true)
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

		CodeMercenaryModel_Leader codeMercenaryModel_Leader = model as CodeMercenaryModel_Leader;
		if (codeMercenaryModel_Leader == null)
		{
			return;
		}

		EntityHitboxBinder hitboxBinder = codeMercenaryModel_Leader.hitboxBinder;
		SetHitboxBinder(hitboxBinder);
	}

}
