/*
 * Wraps the staff mercenary's Animator so callers drive the combo through an attack trigger, a
 * cancel trigger and the continueNextHit bool. Each Update reads the layer-0 state's tag to set
 * isAttacking and copies it to the linked player controller. The attack states' behaviour writes
 * currentHitCount and calls OnAttackStateEnter, which relays to AttackStateEnterEvent subscribers.
 */
using UnityEngine;

public class AnimatorController_CodeMercenary_Staff : AnimatorController_CodeMercenary
{
	public EntityCharacterController playerCharacterController;

	public const int MaxAttackHitCount = 3;
	public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");
	private readonly int AnimParam_AttackCancelled = Animator.StringToHash("attackCancelled");
	private readonly int AnimParam_Attack = Animator.StringToHash("attack");
	private readonly int AnimTag_Attack = Animator.StringToHash("Attack");


	public event System.Action AttackStateEnterEvent;

	public bool isAttacking { get; private set; }
	public int currentHitCount { get; set; }


	protected override void Update()
	{
		base.Update();
		
		isAttacking = IsAttacking();
		if(playerCharacterController != null)
		{
			playerCharacterController.isAttacking = isAttacking;
		}
	}


	public void StartAttack()
	{
		// Clearing a leftover cancel trigger first keeps an earlier CancelNextHit from aborting
		// this new attack.
		animator.ResetTrigger(AnimParam_AttackCancelled);
		animator.SetTrigger(AnimParam_Attack);
	}

	public void ContinueNextHit()
	{
		animator.SetBool(AnimParam_ContinueNextHit, true);
	}

	public void CancelNextHit()
	{
		animator.SetBool(AnimParam_ContinueNextHit, false);
		animator.SetTrigger(AnimParam_AttackCancelled);
	}

	public bool IsAttacking()
	{
		return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_Attack;
	}


	public void OnAttackStateEnter()
	{
		if(AttackStateEnterEvent != null)
		{
			AttackStateEnterEvent.Invoke();
		}
	}
}
