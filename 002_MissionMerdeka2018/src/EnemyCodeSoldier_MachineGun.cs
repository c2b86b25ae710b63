/*
 * Configures the machine-gun enemy. It registers the machine-gun decision and shoot states, and
 * holds the ranges and timings the shoot state reads. Its start, end and query methods for firing
 * forward to the animator controller when it is the machine-gun kind. When the model binder
 * selects a machine-gun model, the projectile weapon's firing point moves to that model's firing
 * point transform.
 */
using UnityEngine;

public class EnemyCodeSoldier_MachineGun : EnemyCodeSoldier
{
	public EntityModelBinder modelBinder;
	public ProjectileWeapon projectileWeapon;

	public FloatRange shootRange = new FloatRange(5f, 7f);
	public FloatRange extraShootRange = new FloatRange(5f, 7f);

	/// <summary>
	/// Seconds of aiming before the shoot state fires its first shot.
	/// </summary>
	public float startShootDelay = 2f;

	public float firingInterval = 1f;

	/// <summary>
	/// Pause after each burst of firingDuration seconds, during which the aim line shows.
	/// </summary>
	public float firingCoolDownDuration = 1f;

	public float firingDuration = 2f;



	protected override void Start()
	{
		base.Start();

		if (modelBinder != null)
		{
			// Subscribing, then applying the current selection, covers both a model chosen already
			// and later swaps.
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}
	}

	protected override void InitializeStateMachine()
	{
		base.InitializeStateMachine();

		// These are added after the base states and are reached through changeState calls in the
		// decision and shoot states.
		stateMachine.addState(new EnemyCodeSoldierState_MachineGun_AttackDecision());
		stateMachine.addState(new EnemyCodeSoldierState_MachineGun_Shoot());
	}

	public override float GetAttackRange()
	{
		return shootRange;
	}

	public void StartShoot()
	{
		AnimatorController_CodeSoldier_MachineGun machineGunAnimatorController = animationController as AnimatorController_CodeSoldier_MachineGun;

		// With any other animator controller, start and end do nothing and IsShooting reports
		// false.
		if (machineGunAnimatorController != null)
			machineGunAnimatorController.MachineGun_StartFiring();
	}

	public void EndShoot()
	{
		AnimatorController_CodeSoldier_MachineGun machineGunAnimatorController = animationController as AnimatorController_CodeSoldier_MachineGun;

		if (machineGunAnimatorController != null)
			machineGunAnimatorController.MachineGun_EndFiring();
	}

	public bool IsShooting()
	{
		AnimatorController_CodeSoldier_MachineGun machineGunAnimatorController = animationController as AnimatorController_CodeSoldier_MachineGun;

		if (machineGunAnimatorController != null)
			return machineGunAnimatorController.IsMachineGunFiring();

		return false;
	}

	private void OnEntityModelSet(EntityModel model)
	{
		if (model == null)
			return;

		CodeSoldierModel_MachineGun codeSoldierModel_MachineGun = model as CodeSoldierModel_MachineGun;

		if (codeSoldierModel_MachineGun == null)
			return;

		// A null or non-machine-gun model leaves the firing point as it was.
		projectileWeapon.firingPoint = codeSoldierModel_MachineGun.machineGunFiringPoint;
	}
}
