/*
 * State that makes a crossbow soldier stand and shoot. Begin starts the firing animation and aim
 * line. Each update faces the target, waits startShootDelay, then fires in bursts while the target
 * stays visible and in range. Losing the target, line of sight or range returns to seeking. A hurt
 * stops firing, and a coroutine waits for the hurt to end before returning to the attack decision.
 */
using System.Collections;
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeBlackSoldierState_Crossbow_Shoot : SKState<EnemyCodeMercenary>
{
	private float shootStandbyTime; // Time when starting shooting
	private float lastFiringTime; // Time when firing last projectile
	private float elapsedFiringDuration;
	private float cooldownCountdown;
	private Coroutine waitForHurtEndCoroutine;

	private EnemyCodeBlackSoldier_Crossbow agent;
	private AnimatorController_CodeBlackSoldier_Crossbow animationController;

	public override void begin()
	{
		base.begin();

		agent = _context as EnemyCodeBlackSoldier_Crossbow;
		animationController = agent.animationController as AnimatorController_CodeBlackSoldier_Crossbow;
		// Removing before adding keeps a single subscription even if begin runs twice without end.
		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;

		agent.movementSpeed = 0;
		// -1 marks these timestamps as unset; StartShoot stamps the standby time right after.
		shootStandbyTime = -1;
		lastFiringTime = -1;
		cooldownCountdown = 0;
		elapsedFiringDuration = 0;

		StartShoot();
	}

	public override void end()
	{
		base.end();

		agent.HurtEvent -= OnHurt;
		agent.EndShoot();
		// Stops a pending hurt wait so it cannot change state after this state has ended.
		if (waitForHurtEndCoroutine != null) agent.StopCoroutine(waitForHurtEndCoroutine);
		animationController.ToggleAimLine(false);
	}

	public override void update(float deltaTime)
	{
		// The hurt handler has already stopped firing; hold until the hurt wait changes state.
		if (agent.isHurt) return;

		// Agents that must stay grounded stop firing while airborne and remain in this state until
		// they land.
		if (agent.shouldStayGrounded && !agent.isGrounded)
		{
			// Fall to the ground
			agent.EndShoot();
			return;
		}

		if (agent.currentTarget == null)
		{
			agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
			return;
		}

		UpdateShooting(deltaTime);
	}

	private void StartShoot()
	{
		shootStandbyTime = Time.time;
		agent.StartShoot();
		animationController.ToggleAimLine(true);
	}

	private void UpdateShooting(float deltaTime)
	{
		var target = agent.currentTarget;
		if (target == null)
		{
			agent.EndShoot();
			return;
		}

		// Restarts firing if something else, such as an airborne frame, turned the animation flag off.
		if (!agent.IsShooting())
		{
			agent.StartShoot();
		}

		var targetPosition = target.transform.position;
		// Faces the target every frame, including during the standby delay.
		agent.LookAt(targetPosition);

		// Wait before firing
		if (Time.time - shootStandbyTime > agent.startShootDelay)
		{
			// The aim line shows only during standby and cooldown: it is hidden here each frame,
			// and Shoot turns it back on while cooling down. Example: standby at t=10 with a delay
			// of 2 starts firing on the first frame after t=12.
			animationController.ToggleAimLine(false);

			if (!agent.IsTargetInLineOfSight(target.transform))
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			var toTargetVector = target.transform.position - agent.transform.position;
			// Distance is measured on the ground plane and compared squared, which avoids a square
			// root.
			toTargetVector.y = 0;

			// Chase if target is out of Fire shootRange
			var isInShootRange = toTargetVector.sqrMagnitude < Mathf.Pow(agent.shootRange, 2);
			var isInExtraShootRange = toTargetVector.sqrMagnitude < Mathf.Pow(agent.shootRange + agent.extraShootRange, 2);
			if (!isInShootRange && !isInExtraShootRange)
			{
				agent.stateMachine.changeState<EnemyCodeMercenaryState_Seek>();
				return;
			}

			// Firing uses the extended range, so isInShootRange only matters when deciding whether to
			// chase.
			if (isInExtraShootRange)
			{
				Shoot(targetPosition);
			}
		}
	}

	private void Shoot(Vector3 targetPosition)
	{
		agent.movementSpeed = 0;

		if (cooldownCountdown > 0)
		{
			// Counts down with the frame time, so a cooldown of 1 pauses firing for about one
			// second.
			cooldownCountdown -= Time.deltaTime;
			animationController.ToggleAimLine(true);
		}
		else
		{
			// Within a burst, a shot fires whenever firingInterval has passed since the last one.
			// With interval 1 and duration 2, shots fire at the start and about once a second
			// until the burst's elapsed time passes 2.
			if (Time.time - lastFiringTime > agent.firingInterval)
			{
				var targetVector = targetPosition - agent.projectileWeapon.firingPoint.position;
				// Crossing the firing point's forward with up gives its horizontal side axis.
				// Projecting onto that plane drops the sideways part of the target offset, so the
				// shot keeps the firing point's heading and takes only the target's elevation.
				var crossVector = Vector3.Cross(agent.projectileWeapon.firingPoint.forward, Vector3.up);
				targetVector = Vector3.ProjectOnPlane(targetVector, crossVector);
				agent.projectileWeapon.Fire(targetVector);
				lastFiringTime = Time.time;
			}

			elapsedFiringDuration += Time.deltaTime;

			// Firing Duration
			if (elapsedFiringDuration > agent.firingDuration)
			{
				elapsedFiringDuration = 0;
				// The burst is over: the cooldown starts, and elapsed time restarts at 0 for the
				// next burst.
				cooldownCountdown = agent.firingCoolDownDuration;
			}
		}
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		// A new hurt restarts the wait instead of running two waits side by side.
		if (waitForHurtEndCoroutine != null) agent.StopCoroutine(waitForHurtEndCoroutine);
		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());

		agent.EndShoot();
		animationController.ToggleAimLine(false);
	}

	private IEnumerator WaitForHurtEnd()
	{
		while (agent.isHurt) yield return null;

		// Polls once per frame and leaves this state only after isHurt clears.
		agent.stateMachine.changeState<EnemyCodeMercenaryState_AttackDecision>();
	}
}
