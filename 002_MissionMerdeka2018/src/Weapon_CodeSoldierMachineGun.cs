/*
 * Fires a player machine gun while the action button is held. Button down records the time. Each
 * held frame fires at the projectile weapon's interval once startFiringDelay has passed, keeps the
 * firing animation on, aims the gun bone at the nearest target and adds heat. Release, Cancel or
 * overheating clear isFiring and end the animation. The firing point follows the selected
 * CodeSoldierModel_MachineGun through the model binder.
 */
using UnityEngine;

public class Weapon_CodeSoldierMachineGun : EntityWeapon_ProjectileWeapon
{
	public EntityModelBinder modelBinder;

	public AnimatorController_CodeSoldier_MachineGun animatorController;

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
		isFiring = true;

		// Example: with a 0.1-second delay and a 0.2-second interval, the first shot comes on the
		// first held frame after 0.1 seconds, and later shots need more than 0.2 seconds since the
		// last.
		if (Time.time - buttonDownTime > startFiringDelay && Time.time - projectileWeapon.lastFiringTime > projectileWeapon.firingInterval)
		{
			projectileWeapon.Fire(projectileWeapon.firingPoint.forward);
		}

		animatorController.MachineGun_StartFiring();

		if (targetDetector != null)
			animatorController.SetMachineGunAimTarget(targetDetector.nearestTarget);

		HeatUp();

		// Overheat is checked after heat is added, so the frame that crosses the limit still
		// fires, then stops.
		if (isOverheat)
			CancelFiring();
	}

	private void CancelFiring()
	{
		isFiring = false;

		animatorController.MachineGun_EndFiring();
	}

	#region EntityActionButtonListener

	public override void OnActionButtonDown()
	{
		if (isOverheat)
			return;

		buttonDownTime = Time.time;
	}

	public override void OnActionButtonPressed()
	{
		// Overheat blocks held frames, but release still ends firing.
		if (isOverheat)
			return;

		UpdateFiring();
	}

	public override void OnActionButtonUp()
	{
		CancelFiring();
	}

	#endregion

	public override void Cancel()
	{
		CancelFiring();
	}

	private void OnEntityModelSet(EntityModel model)
	{
		if (model == null)
			return;

		CodeSoldierModel_MachineGun codeSoldierModel_MachineGun = model as CodeSoldierModel_MachineGun;

		if (codeSoldierModel_MachineGun == null)
			return;

		projectileWeapon.firingPoint = codeSoldierModel_MachineGun.machineGunFiringPoint;
	}
}
