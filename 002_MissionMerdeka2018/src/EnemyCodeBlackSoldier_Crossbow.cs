/*
 * Crossbow soldier enemy. It adds the crossbow attack-decision and shoot states and holds the
 * range and timing values they read. It routes StartShoot, EndShoot and IsShooting to the crossbow
 * animator controller. Its projectile weapon's firing point comes from the selected crossbow
 * model.
 */
using UnityEngine;

public class EnemyCodeBlackSoldier_Crossbow : EnemyCodeMercenary
{
	public EntityModelBinder modelBinder;
	public ProjectileWeapon projectileWeapon;
	public FloatRange shootRange = new FloatRange(5, 7);
	public FloatRange extraShootRange = new FloatRange(5, 7);

	public float startShootDelay = 2f;
	public float firingInterval = 1f;
	public float firingCoolDownDuration = 1f;
	public float firingDuration = 2f;

	protected override void Start()
	{
		base.Start();

		if (modelBinder != null)
		{
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}
	}

	protected override void InitializeStateMachine()
	{
		base.InitializeStateMachine();

		stateMachine.addState(new EnemyCodeBlackSoldierState_Crossbow_AttackDecision());
		stateMachine.addState(new EnemyCodeBlackSoldierState_Crossbow_Shoot());
	}

	public override float GetAttackRange()
	{
		// The FloatRange is converted to float implicitly; the shoot state measures against the
		// same shootRange.
		return shootRange;
	}

	public void StartShoot()
	{
		var animController = animationController as AnimatorController_CodeBlackSoldier_Crossbow;
		// These three methods do nothing, or report false, when the controller is not the crossbow
		// one.
		if (animController != null) animController.Crossbow_StartFiring();
	}

	public void EndShoot()
	{
		var animController = animationController as AnimatorController_CodeBlackSoldier_Crossbow;
		if (animController != null) animController.Crossbow_EndFiring();
	}

	public bool IsShooting()
	{
		var animController = animationController as AnimatorController_CodeBlackSoldier_Crossbow;
		if (animController != null) return animController.IsCrossbowFiring();

		return false;
	}

	private void OnEntityModelSet(EntityModel model)
	{
		if (model == null) return;

		var model_crossbow = model as CodeBlackSoldierModel_Crossbow;
		if (model_crossbow == null) return;

		// A null or non-crossbow model keeps the existing firing point.
		projectileWeapon.firingPoint = model_crossbow.crossbowFiringPoint;
	}
}
