/*
 * State for the hammer mercenary's melee combo. Begin starts the first attack. Each time an attack
 * animation state is entered, OnAttackStateEnter requests the next hit if the target is in range.
 * Update waits while airborne or mid-attack, then ends the combo in tiredness if MaxAttackHitCount
 * hits were reached, or in seeking otherwise. A hurt cancels the remaining hits and later returns
 * to the hammer attack decision.
 */
using System.Collections;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Hammer_Attack : SKState<EnemyCodeMercenary>
{
	private Coroutine waitForHurtEndCoroutine;

	private EnemyCodeMercenary_Hammer agent;
	private AnimatorController_CodeMercenary_Hammer animationController;

	private bool maxHitCountReached;

	public override void begin()
	{
		base.begin();

		agent = _context as EnemyCodeMercenary_Hammer;
		animationController = agent.animationController as AnimatorController_CodeMercenary_Hammer;
		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;
		// The same remove-then-add pattern as HurtEvent keeps one handler even if begin runs
		// twice.
		animationController.AttackStateEnterEvent -= OnAttackStateEnter;
		animationController.AttackStateEnterEvent += OnAttackStateEnter;

		agent.movementSpeed = 0;
		// An invisible agent becomes visible before it attacks.
		if (agent.invisible) agent.BeInvisible(false);

		agent.weapon.StartAttack();
	}

	public override void end()
	{
		base.end();

		agent.HurtEvent -= OnHurt;
		if (waitForHurtEndCoroutine != null) agent.StopCoroutine(waitForHurtEndCoroutine);
		animationController.AttackStateEnterEvent -= OnAttackStateEnter;

		// Cancelling on exit keeps the combo from chaining hits after the state has changed.
		agent.weapon.CancelNextHit();
	}

	public override void update(float deltaTime)
	{
		if (agent.shouldStayGrounded && !agent.isGrounded)
		{
			return;
		}

		var isAttacking = animationController.isAttacking;
		// Decisions wait until the animator leaves the Attack-tagged state.
		if (isAttacking) return;

		if (IsHitCountEqualsMaxCount())
		{
			// The flag stays set so tiredness follows a completed combo whichever branch below
			// runs. For example, a hit state with hitCount 2 makes 2 >= 2 true.
			maxHitCountReached = true;
		}

		if (agent.currentTarget == null)
		{
			if (maxHitCountReached)
			{
				// Without a target, a full combo ends in tiredness and a shorter one in seeking;
				// the two checks below follow the same rule.
				StartTired();
			}
			else
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			}

			return;
		}

		if (!agent.IsTargetInLineOfSight(agent.currentTarget.transform))
		{
			if (maxHitCountReached)
			{
				StartTired();
			}
			else
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			}

			return;
		}

		var distanceToTarget = agent.currentTarget.transform.position - agent.transform.position;
		distanceToTarget.y = 0;

		var toTargetVectorSqrMagnitude = distanceToTarget.sqrMagnitude;
		// Horizontal distance is compared squared: with attackRange 3, the target must be less
		// than 3 units away, a squared distance under 9.
		var shouldAttack = toTargetVectorSqrMagnitude < Mathf.Pow(agent.attackRange, 2);

		if (!shouldAttack)
		{
			if (maxHitCountReached)
			{
				StartTired();
			}
			else
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			}

			return;
		}

		// A completed combo ends in tiredness even with the target in range; otherwise the state
		// stays and update repeats next frame.
		if (maxHitCountReached)
		{
			StartTired();
			return;
		}
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		if (waitForHurtEndCoroutine != null) agent.StopCoroutine(waitForHurtEndCoroutine);
		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());
		// Clearing the continue flag and firing the cancel trigger end the combo at the current
		// hit.
		agent.weapon.CancelNextHit();
	}

	/// <summary>
	/// Waits for the hurt to end, then decides again: the hurt cancelled the rest of the combo.
	/// </summary>
	private IEnumerator WaitForHurtEnd()
	{
		while (agent.isHurt) yield return null;

		agent.stateMachine.changeState<EnemyCodeMercenaryState_Hammer_AttackDecision>();
	}

	private void OnAttackStateEnter()
	{
		if (agent.currentTarget == null) return;

		var toTarget = agent.currentTarget.transform.position - agent.transform.position;
		toTarget.y = 0;
		var targetInAttackRange = toTarget.sqrMagnitude < Mathf.Pow(agent.attackRange, 2);
		// Out of range, the continue flag stays cleared, so the combo ends after this hit.
		if (!targetInAttackRange) return;

		var targetPosition = agent.currentTarget.transform.position;
		agent.LookAt(targetPosition);
		agent.weapon.ContinueNextHit();
	}

	private bool IsHitCountEqualsMaxCount()
	{
		return animationController.currentHitCount >= AnimatorController_CodeMercenary_Hammer.MaxAttackHitCount;
	}

	private void StartTired()
	{
		// Clearing the flag means tiredness triggers once per completed combo; the state itself
		// does not change here.
		maxHitCountReached = false;
		agent.TriggerTiredness(true);
	}
}
