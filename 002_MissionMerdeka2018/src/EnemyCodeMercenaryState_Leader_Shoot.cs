/*
 * Leader mercenary's shooting state. On entry it halts movement, swaps to the ranged weapon,
 * leaves invisibility and shows the aim line for a standby of agent.startShootDelay seconds. After
 * standby, each update measures flat distance to the target. It hands off to attack decision
 * inside attackRange, and to seek without line of sight or beyond shootRange plus extraShootRange.
 * Otherwise it fires in bursts separated by cooldowns. Being hurt ends shooting, and once the hurt
 * ends the state switches to attack decision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.StateKit;
using Prime31;

public class EnemyCodeMercenaryState_Leader_Shoot : SKState<EnemyCodeMercenary>
{
	private float shootStandbyTime;
	private float lastFiringTime;
	private float elapsedFiringDuration;
	/// <summary>
	/// Seconds of cooldown left; while above zero no shots are fired.
	/// </summary>
	private float cooldownCountdown;
	private Coroutine waitForHurtEndCoroutine;

	private EnemyCodeMercenary_Leader agent;
	private AnimatorController_CodeMercenary_Leader animationController;


	//Enter the shoot state.
	public override void begin()
	{
		base.begin();
		agent = _context as EnemyCodeMercenary_Leader;
		animationController = agent.animationController as AnimatorController_CodeMercenary_Leader;
		// Removing before adding keeps a single subscription if begin runs again without end.
		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;

		agent.movementSpeed = 0;
		shootStandbyTime = -1;
		lastFiringTime = -1;
		cooldownCountdown = 0;
		elapsedFiringDuration = 0;

		//Weapons.
		agent.ActivateMeleeWeapon(false);
		agent.ActivateRangeWeapon(true);

		//Visibility.
		if (agent.invisible)
		{
			agent.BeInvisible(false);
		}

		StartShoot();
	}

	//End the shoot state.
	public override void end()
	{
		base.end();
		agent.HurtEvent -= OnHurt;
		agent.EndShoot();

		if(waitForHurtEndCoroutine != null)
		{
			agent.StopCoroutine(waitForHurtEndCoroutine);
		}

		animationController.ToggleAimLine(false);
	}

	//Update the shoot state.
	public override void update(float deltaTime)
	{
		// While airborne with shouldStayGrounded set, shooting stops but the state stays; once
		// grounded, UpdateShooting restarts shooting because IsShooting is false.
		if (agent.shouldStayGrounded && !agent.isGrounded)
		{
			agent.EndShoot();
			return;
		}

		//Transition to seek state if no target.
		if (agent.currentTarget == null)
		{
			agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			return;
		}

		UpdateShooting(deltaTime);
	}


	private void StartShoot()
	{
		//Start standing by.
		shootStandbyTime = Time.time;
		agent.StartShoot();

		//Aim cross bow.
		animationController.ToggleAimLine(true);
	}

	private void UpdateShooting(float deltaTime)
	{
		Entity target = agent.currentTarget;

		if(target == null)
		{
			agent.EndShoot();
			return;
		}

		if(!agent.IsShooting())
		{
			agent.StartShoot();
		}

		//Look at target.
		Vector3 targetPosition = target.transform.position;
		agent.LookAt(targetPosition, true);

		//Wait for shoot standby.
		if (Time.time - shootStandbyTime > agent.startShootDelay)
		{
			//Disable aim line.
			animationController.ToggleAimLine(false);

			//Transition to seek state if no line of sight to target.
			if (!agent.IsTargetInLineOfSight(target.transform))
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			//Distance from target.
			Vector3 targetDiff = target.transform.position - agent.transform.position;
			// Height is dropped so the range checks use horizontal distance only.
			targetDiff.y = 0;

			//Evaluate attack and shot criterias.
			bool isInAttackRange = targetDiff.sqrMagnitude < Mathf.Pow(agent.attackRange, 2);
			bool isInShootRange = targetDiff.sqrMagnitude < Mathf.Pow(agent.shootRange, 2);
			// Squared distance is compared with squared ranges. For example, shootRange 10 and
			// extraShootRange 2 give a limit of 144, so a target 11 units away (121) still counts
			// for the extra range.
			bool isInExtraShootRange = targetDiff.sqrMagnitude < Mathf.Pow(agent.shootRange + agent.extraShootRange, 2);

			//Transition to melee state if target is in attack range.
			if (isInAttackRange)
			{
				agent.isWithinMeleeRange = true;
				agent.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
				return;
			}
			else
			{
				agent.isWithinMeleeRange = false;
			}

			//Transition to seek state if target is not in shoot range and extra shoot range.
			if (!isInShootRange && !isInExtraShootRange)
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			if(isInExtraShootRange)
			{
				Shoot(targetPosition);
			}

		}
	}

	private void Shoot(Vector3 targetPosition)
	{
		agent.movementSpeed = 0;

		// During cooldown no shots fire and the aim line is shown again.
		if(cooldownCountdown > 0)
		{
			cooldownCountdown -= Time.deltaTime;
			animationController.ToggleAimLine(true);
		}
		else
		{
			if(Time.time - lastFiringTime > agent.firingInterval)
			{
				Vector3 firingDirection = (targetPosition - agent.projectileWeapon.firingPoint.position);

				//Remove sideways component.
				Vector3 yAxis = Vector3.Cross(agent.projectileWeapon.firingPoint.forward, Vector3.up);
				// Projecting onto the plane whose normal is the firing point's sideways axis
				// removes the sideways part. The bolt keeps the crossbow's heading and only its
				// pitch follows the target.
				firingDirection = Vector3.ProjectOnPlane(firingDirection, yAxis);

				//Fire.
				agent.projectileWeapon.Fire(firingDirection);
				lastFiringTime = Time.time;
			}

			elapsedFiringDuration += Time.deltaTime;
			// For example, firingDuration 2 and firingCoolDownDuration 1 give about 2 seconds of
			// shots, one per firingInterval, then 1 second of pause.
			if(elapsedFiringDuration > agent.firingDuration)
			{
				elapsedFiringDuration = 0;
				cooldownCountdown = agent.firingCoolDownDuration;
			}
		}
		
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		if(waitForHurtEndCoroutine != null)
		{
			agent.StopCoroutine(waitForHurtEndCoroutine);
		}
		// Any earlier wait is stopped first, so only one coroutine will change state.
		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());

		agent.EndShoot();
		animationController.ToggleAimLine(false);
	}


	private IEnumerator WaitForHurtEnd()
	{
		while(agent.isHurt)
		{
			yield return null;
		}
		agent.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
	}
	
}
