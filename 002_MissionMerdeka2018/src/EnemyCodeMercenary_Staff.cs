/*
 * Staff mercenary enemy that adds the staff attack-decision and attack states to the base state
 * machine and reports its own attackRange. It reads attack status from its animator controller
 * when that controller is the staff one, and returns false otherwise.
 */
using UnityEngine;

public class EnemyCodeMercenary_Staff : EnemyCodeMercenary
{
	public EntityModelBinder modelBinder;
	public float attackRange = 3;
	public Weapon_CodeMercenaryStaff weapon;

	//Init state machine.
	protected override void InitializeStateMachine()
	{
		base.InitializeStateMachine();
		stateMachine.addState(new EnemyCodeMercenaryState_Staff_AttackDecision());
		stateMachine.addState(new EnemyCodeMercenaryState_Staff_Attack());
	}


	public override float GetAttackRange()
	{
		return attackRange;
	}

	public bool IsAttacking()
	{
		AnimatorController_CodeMercenary_Staff staffAnimatorController = animationController as AnimatorController_CodeMercenary_Staff;
		if(staffAnimatorController != null)
		{
			return staffAnimatorController.isAttacking;
		}

		return false;
	}

}
