using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.StateKit;
using Prime31;

/// <summary>
/// Staff attack state: starts a combo, continues it per hit while the target stays in range, and
/// leaves when the combo ends.
/// </summary>
public class EnemyCodeMercenaryState_Staff_Attack : SKState<EnemyCodeMercenary>
{
	private Coroutine waitForHurtEndCoroutine;

	private EnemyCodeMercenary_Staff agent;
	private AnimatorController_CodeMercenary_Staff animationController;


	//Enter the attack state.
	public override void begin()
	{
		base.begin();
		agent = _context as EnemyCodeMercenary_Staff;
		animationController = agent.animationController as AnimatorController_CodeMercenary_Staff;
		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;

		// Removing first avoids duplicate handlers if begin repeats.
		animationController.AttackStateEnterEvent -= OnAttackStateEnter;
		animationController.AttackStateEnterEvent += OnAttackStateEnter;

		agent.movementSpeed = 0;
		if (agent.invisible)
		{
			agent.BeInvisible(false);
		}

		agent.weapon.StartAttack();
	}

	//End the attack state.
	public override void end()
	{
		base.end();

		agent.HurtEvent -= OnHurt;
		if(waitForHurtEndCoroutine != null)
		{
			agent.StopCoroutine(waitForHurtEndCoroutine);
		}

		animationController.AttackStateEnterEvent -= OnAttackStateEnter;
		// Stops the combo from chaining into further hits after leaving the state.
		agent.weapon.CancelNextHit();
	}

	//Update the attack state.
	public override void update(float deltaTime)
	{
		// Airborne agents skip decisions without leaving the state.
		if (agent.shouldStayGrounded && !agent.isGrounded)
		{
			return;
		}

		bool isAttacking = animationController.isAttacking;
		// All decisions wait until the current combo animation finishes.
		if (isAttacking == true)
		{
			//Continue attack.
			return;
		}
		else
		{
			//Transition to seek state if no target.
			if (agent.currentTarget == null)
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			//Transition to seek state if no line of sight to target.
			if (!agent.IsTargetInLineOfSight(agent.currentTarget.transform))
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			//Distance from target.
			Vector3 targetDiff = agent.currentTarget.transform.position - agent.transform.position;
			targetDiff.y = 0;

			//Evaluate attack criteria.
			bool isInAttackRange = targetDiff.sqrMagnitude < Mathf.Pow(agent.attackRange, 2);

			//Transition to seek state if target is not in attack range.
			if (!isInAttackRange)
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			//Re-transition to check combo attack decision.
			if (animationController.currentHitCount >= AnimatorController_CodeMercenary_Staff.MaxAttackHitCount)
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Staff_AttackDecision>();
			}
		}
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		if (waitForHurtEndCoroutine != null)
		{
			agent.StopCoroutine(waitForHurtEndCoroutine);
		}
		// The hurt cancels the rest of the combo, so the wait ends in a new attack decision.
		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());

		agent.weapon.CancelNextHit();
	}

	private IEnumerator WaitForHurtEnd()
	{
		while (agent.isHurt)
		{
			yield return null;
		}

		agent.stateMachine.changeState<EnemyCodeMercenaryState_Staff_AttackDecision>();
	}

	/// <summary>
	/// Runs as each attack hit begins; queues the next hit only if the target is still within
	/// range.
	/// </summary>
	private void OnAttackStateEnter()
	{
		if(agent.currentTarget == null)
		{
			return;
		}

		//Distance from target.
		Vector3 targetDiff = agent.currentTarget.transform.position - agent.transform.position;
		targetDiff.y = 0;

		//Evaluate attack criteria.
		bool isInAttackRange = targetDiff.sqrMagnitude < Mathf.Pow(agent.attackRange, 2);
		if (!isInAttackRange)
		{
			return;
		}

		//Look-at target.
		Vector3 targetPos = agent.currentTarget.transform.position;
		agent.LookAt(targetPos, true);

		//Continue next attack hit.
		agent.weapon.ContinueNextHit();

	}

}
