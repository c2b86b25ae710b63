/*
 * Leader crossbow driven by button callbacks: button down records a start time, each held frame
 * calls UpdateFiring, and release or Cancel ends firing. UpdateFiring shoots along the firing
 * point's forward, keeps the firing animation and aim target updated, heats up, and cancels on
 * overheat. Setting a leader model moves the firing point to the model's crossbow point.
 */
using UnityEngine;

public class WeaponRange_CodeMercenaryLeader : EntityWeapon_ProjectileWeapon
{
	public EntityModelBinder modelBinder;
	public AnimatorController_CodeMercenary_Leader animatorController;
	public float startFiringDelay = 0.1f;

	private float buttonDownTime;

	private void Start()
	{
		if (modelBinder != null)
		{
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}
	}


	public void UpdateFiring()
	{
		//Set isFiring.
		isFiring = true;

		//Fire projectile.
		if (Time.time - buttonDownTime > startFiringDelay && 
			Time.time - projectileWeapon.lastFiringTime > projectileWeapon.firingInterval)
		{
			// Reached only once startFiringDelay has passed since the press and firingInterval has
			// passed since the last shot. For example, with a delay of 0.1, a press at 5.0 can
			// first fire after 5.1.
			projectileWeapon.Fire(projectileWeapon.firingPoint.forward);
		}
		
		//Start firing animation.
		animatorController.Crossbow_StartFiring();

		//Animate cross-bow.
		if (targetDetector != null)
		{
			animatorController.SetCrossbowAimTarget(targetDetector.nearestTarget);
		}

		//Heat-up.
		HeatUp();

		//Cancel firing if overheat.
		if (isOverheat)
		{
			CancelFiring();
		}
	}

	private void CancelFiring()
	{
		//Reset isFiring.
		isFiring = false;

		//Cancel cross-bow firing animation.
		animatorController.Crossbow_EndFiring();
	}


	public override void OnActionButtonDown()
	{
		if (isOverheat)
		{
			return;
		}

		//Record time to delay the firing animation.
		buttonDownTime = Time.time;
	}

	public override void OnActionButtonPressed()
	{
		if (isOverheat)
		{
			return;
		}

		UpdateFiring();
	}

	public override void OnActionButtonUp()
	{
		CancelFiring();
	}

	public override void Cancel()
	{
		CancelFiring();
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

		projectileWeapon.firingPoint = codeMercenaryModel_Leader.crossbowFiringPoint;

	}

}
