/*
 * Blaster soldier holding the tunables the shoot state reads. It adds the blaster decision and
 * shoot states, and its start-aiming and cancel calls pass straight to the weapon. GetAttackRange
 * returns shootRange alone, while the shoot state keeps firing out to shootRange +
 * extraShootRange. IsFiring asks the blaster animator controller and returns false if the
 * controller is another type.
 */
using Prime31.StateKit;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemyCodeSoldier_Blaster : EnemyCodeSoldier
{
    public EntityModelBinder modelBinder;

    public Weapon_CodeSoldierBlaster weapon;

    public float shootRange = 5.0f;
    public float extraShootRange = 5.0f;
    public float startShootDelay = 2.0f;
    public float firingCoolDownDuration = 1.0f;
    public float aimPredictionLookAheadTimeMultiplier = 3.0f;
    
    protected override void InitializeStateMachine()
    {
        base.InitializeStateMachine();

        stateMachine.addState(new EnemyCodeSoldierState_Blaster_AttackDecision());
        stateMachine.addState(new EnemyCodeSoldierState_Blaster_Shoot());
    }

    public override float GetAttackRange()
    {
        return shootRange;
    }

    public void StartAiming()
    {
        weapon.StartAiming();
    }

    public void CancelFiring()
    {
        weapon.CancelFiring();
    }

    public bool IsFiring()
    {
        var controller = animationController as AnimatorController_CodeSoldier_Blaster;
        if (controller != null)
        {
            return controller.Blaster_IsFiring();
        }

        return false;
    }
}
