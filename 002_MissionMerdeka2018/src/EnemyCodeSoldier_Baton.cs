/*
 * Baton soldier: adds the baton attack decision and attack states, reports attackRange as its
 * attack range, and reports attacking from the baton animator controller. IsAttacking returns
 * false if the controller is not the baton type.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeSoldier_Baton : EnemyCodeSoldier
{
    public EntityModelBinder modelBinder;

    public Weapon_CodeSoldierBaton weapon;
    
    public float attackRange = 3;
    
    protected override void InitializeStateMachine()
    {
        base.InitializeStateMachine();

        stateMachine.addState(new EnemyCodeSoldierState_Baton_AttackDecision());
        stateMachine.addState(new EnemyCodeSoldierState_Baton_Attack());
    }

    public override float GetAttackRange()
    {
        return attackRange;
    }
    
    public bool IsAttacking()
    {
        var controller = animationController as AnimatorController_CodeSoldier_Baton;
        if (controller != null)
        {
            return controller.isAttacking;
        }

        return false;
    }
}
