/*
 * Runs the machine-gun enemy's shooting as a state-machine state. On entry it stops the agent,
 * hooks the hurt event, and starts the firing animation with the aim line shown. Each update then
 * faces the target and waits out startShootDelay. After that it fires a shot every firingInterval
 * for firingDuration seconds, then pauses for firingCoolDownDuration. Losing the target, line of
 * sight or range hands control to Seek. A hurt event ends firing, and a coroutine returns to
 * AttackDecision once the hurt is over. end unhooks the event, stops that coroutine and clears the
 * animation and aim line.
 */
using Prime31.StateKit;
using System.Collections;
using UnityEngine;

public class EnemyCodeSoldierState_MachineGun_Shoot : SKState<EnemyCodeSoldier>
{
	/// <summary>
	/// Time.time when StartShoot ran; compared against startShootDelay.
	/// </summary>
	private float shootStandbyTime;

	/// <summary>
	/// Starting at -1 lets the first interval check pass as soon as Time.time + 1 exceeds
	/// firingInterval.
	/// </summary>
	private float lastFiringTime;

	/// <summary>
	/// Accumulates frame time while firing. Once it passes firingDuration, it resets and a cooldown
	/// begins.
	/// </summary>
	private float elapsedFiringDuration;

	private float cooldownCountdown;

	private Coroutine waitForHurtEndCoroutine;

	private EnemyCodeSoldier_MachineGun agent;
	private AnimatorController_CodeSoldier_MachineGun animationController;



	public override void begin()
	{
		base.begin();

		agent = _context as EnemyCodeSoldier_MachineGun;
		animationController = agent.animationController as AnimatorController_CodeSoldier_MachineGun;

		// Removing before adding keeps a single subscription even if begin runs twice without end.
		agent.HurtEvent -= OnHurt;
		agent.HurtEvent += OnHurt;

		agent.movementSpeed = 0f;

		shootStandbyTime = -1f;
		lastFiringTime = -1f;
		cooldownCountdown = 0f;

		elapsedFiringDuration = 0f;

		StartShoot();
	}

	public override void end()
	{
		base.end();

		agent.HurtEvent -= OnHurt;

		agent.EndShoot();

		if (waitForHurtEndCoroutine != null)
			agent.StopCoroutine(waitForHurtEndCoroutine);

		animationController.ToggleAimLine(false);
	}

	public override void update(float deltaTime)
	{
		// The hurt handler has already stopped firing; hold until the hurt wait changes state.
		if (agent.isHurt)
			return;

		if (agent.shouldStayGrounded)
		{
			if (!agent.isGrounded)
			{
				agent.EndShoot();
				return;
			}
		}

		if (agent.currentTarget == null)
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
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
		Entity target = agent.currentTarget;
		if (target == null)
		{
			agent.EndShoot();
			return;
		}

		// Restarts the firing animation if something else ended it, such as an airborne
		// frame.
		if (!agent.IsShooting())
			agent.StartShoot();

		Vector3 targetPos = target.transform.position;
		agent.LookAt(targetPos, true);

		// During the standby delay the soldier only turns with the aim line shown. Example: with
		// startShootDelay 2, nothing fires until more than 2 seconds after StartShoot.
		if (Time.time - shootStandbyTime <= agent.startShootDelay)
			return;

		// Past the delay the aim line is hidden, and it is shown again only during cooldowns.
		animationController.ToggleAimLine(false);

		if (!agent.IsTargetInLineOfSight(target.transform))
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		Vector3 dirToTarget = target.transform.position - agent.transform.position;
		// Dropping height makes the range checks planar.
		dirToTarget.y = 0f;

		// Squared lengths avoid a square root. Example: a range of 5 gives 25, so a target at
		// planar distance 4 (16) is inside.
		bool isTargetInShootingRange = dirToTarget.sqrMagnitude < Mathf.Pow(agent.shootRange, 2f);
		bool isTargetInExtraShootingRange = dirToTarget.sqrMagnitude < Mathf.Pow(agent.shootRange + agent.extraShootRange, 2f);

		if (!isTargetInShootingRange && !isTargetInExtraShootingRange)
		{
			agent.stateMachine.changeState<EnemyCodeSoldierState_Seek>();
			return;
		}

		if (!isTargetInExtraShootingRange)
			return;

		agent.movementSpeed = 0f;

		// The cooldown counts down by frame time with the aim line shown. No shot fires and no
		// burst time accrues until it reaches zero or less.
		if (cooldownCountdown > 0f)
		{
			cooldownCountdown -= Time.deltaTime;
			animationController.ToggleAimLine(true);
			return;
		}

		if (Time.time - lastFiringTime > agent.firingInterval)
		{
			Vector3 fireDirection = targetPos - agent.projectileWeapon.firingPoint.position;

			// This axis is perpendicular to both the muzzle's forward and world up, i.e. the
			// muzzle's sideways axis.
			Vector3 normalVectorToFireDirection = Vector3.Cross(agent.projectileWeapon.firingPoint.forward, Vector3.up);

			// Removing the sideways component keeps the shot on the muzzle's heading while still
			// following the target's height difference.
			fireDirection = Vector3.ProjectOnPlane(fireDirection, normalVectorToFireDirection);

			agent.projectileWeapon.Fire(fireDirection);

			lastFiringTime = Time.time;
		}

		elapsedFiringDuration += Time.deltaTime;

		// Example: duration 2, interval 1 and cooldown 1 give about two seconds of fire with a
		// shot roughly each second, then a one-second pause with the aim line, then again.
		if (elapsedFiringDuration > agent.firingDuration)
		{
			elapsedFiringDuration = 0f;
			cooldownCountdown = agent.firingCoolDownDuration;
		}
	}

	private void OnHurt(Entity entity, Entity attacker)
	{
		// Restarting the wait on each hit keeps only one wait coroutine running.
		if (waitForHurtEndCoroutine != null)
			agent.StopCoroutine(waitForHurtEndCoroutine);

		waitForHurtEndCoroutine = agent.StartCoroutine(WaitForHurtEnd());

		agent.EndShoot();

		animationController.ToggleAimLine(false);
	}

	private IEnumerator WaitForHurtEnd()
	{
		// Polls once per frame, so the state change happens only after isHurt turns false.
		while (agent.isHurt)
			yield return null;

		agent.stateMachine.changeState<EnemyCodeSoldierState_AttackDecision>();
	}
}
