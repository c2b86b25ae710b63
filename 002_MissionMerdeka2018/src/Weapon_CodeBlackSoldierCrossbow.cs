/// <summary>
/// Player crossbow driven by action-button callbacks. Button down stamps the press time, and each
/// held frame calls UpdateFiring. UpdateFiring fires along the firing point's forward once
/// startFiringDelay has passed since the press and the projectile weapon's interval has elapsed. It
/// also keeps the firing animation on, aims the bone at the detector's nearest target, and adds
/// heat. Overheating, releasing the button or Cancel ends firing. The model binder supplies the
/// firing point from a crossbow model.
/// </summary>
public class Weapon_CodeBlackSoldierCrossbow : EntityWeapon_ProjectileWeapon
{
	public EntityModelBinder modelBinder;
	public AnimatorController_CodeBlackSoldier_Crossbow animatorController;

	private float buttonDownTime;
	public float startFiringDelay = 0.1f;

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
		if (UnityEngine.Time.time - buttonDownTime > startFiringDelay &&
		    UnityEngine.Time.time - projectileWeapon.lastFiringTime > projectileWeapon.firingInterval)
		{
			projectileWeapon.Fire(projectileWeapon.firingPoint.forward);
		}

		animatorController.Crossbow_StartFiring();

		if (targetDetector != null)
		{
			animatorController.SetCrossbowAimTarget(targetDetector.nearestTarget);
		}

		HeatUp();

		if (isOverheat)
		{
			CancelFiring();
		}
	}

	private void CancelFiring()
	{
		isFiring = false;
		animatorController.Crossbow_EndFiring();
	}

	public override void OnActionButtonDown()
	{
		if (isOverheat) return;
		buttonDownTime = UnityEngine.Time.time;
	}

	public override void OnActionButtonPressed()
	{
		if (isOverheat) return;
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
		if (model == null) return;

		var model_crossbow = model as CodeBlackSoldierModel_Crossbow;
		if (model_crossbow == null) return;

		projectileWeapon.firingPoint = model_crossbow.crossbowFiringPoint;
	}
}
