/*
 * An NPC ally guarding a point. Each frame it takes its weapon detector's nearest target; if that
 * target lies within guardRange of the guard point on the ground plane, it seeks to attackRange
 * and attacks once reached. Otherwise it clears its target shortly after an attack input, or heads
 * back to the guard point with its original reach distance. Attacks come in bursts limited by
 * input interval, burst length and cooldown.
 */
using UnityEngine;

namespace MissionMerdeka2018
{
	public class NPCDefenderBehaviour : NPCPlayerBehaviour_Seek
	{
		public Transform guardPoint;
		public float guardRange = 5f;
		public float attackRange = 3f;
		public float attackCommandInputInterval = 0.3f;
		public float attackActionDuration = 2f;
		public float attackCooldownDuration = 0.5f;
		public float attackCancelDuration = 0.5f;
		public bool overrideTargetDetectionRadius;
		public bool overrideTargetRangeAngle;
		public bool overrideWeaponLevel;
		public float targetDetectionRadius = 10f;
		public float targetRangeAngle = 180f;
		public int weaponLevel = 1;

		protected PlayerActionController playerActionController;
		protected PlayerEntity playerEntity;
		protected Transform currentTarget;
		private float lastAttackCommandInputTime;
		private float attackCooldownStartTime;

		private float elapsedAttackDuration;
		private float originalReachTargetDistance;

		protected override void Start ()
		{
			base.Start();

			// Overrides are applied once at Start. The original reach distance is saved so idling
			// can restore it after attackRange replaced it.
			playerActionController = agent.playerActionController as PlayerActionController;
			playerEntity = playerActionController.playerEntity;

			var weapon = playerActionController.equippedWeapon;
			var targetDetector = weapon.targetDetector;
			if (overrideTargetDetectionRadius)
			{
				targetDetector.targetDetectionRadius = targetDetectionRadius;
			}

			if (overrideTargetRangeAngle)
			{
				targetDetector.targetRangeAngle = targetRangeAngle;
			}

			if (overrideWeaponLevel)
			{
				weapon.level = weaponLevel;
			}

			originalReachTargetDistance = reachTargetDistance;
		}

		protected override void Update ()
		{
			base.Update();
			if (GameManager.instance.isPaused || GameManager.instance.gameState != GameState.Started)
			{
				return;
			}

			currentTarget = playerActionController.equippedWeapon.targetDetector.FindNearestTarget();

			var agentInGuardRange = IsWithinGuardRange(agent.transform);
			var idle = true;
			if (!agentInGuardRange)
			{
				idle = true;
			}

			if (currentTarget != null)
			{
				var inGuardRange = IsWithinGuardRange(currentTarget);

				if (inGuardRange)
				{
					idle = false;

					// A new target clears reachedTarget, so no attack happens until the seek logic
					// reaches it.
					if (target != currentTarget)
					{
						reachedTarget = false;
					}

					target = currentTarget;
					reachTargetDistance = attackRange;
					if (reachedTarget)
					{
						ProcessAttackAction();
					}
				}
			}

			if (idle)
			{
				// Within attackCancelDuration of the last attack input the target is cleared
				// rather than set home. With the default 0.5 s, the defender returns to the guard
				// point only after that.
				if (Time.time - lastAttackCommandInputTime < attackCancelDuration)
				{
					target = null;
				}
				else
				{
					target = guardPoint;
					reachTargetDistance = originalReachTargetDistance;
				}
			}
		}

		private bool IsWithinGuardRange (Transform target)
		{
			// Compares squared horizontal distance against guardRange squared. With range 5, a
			// target 4 units away counts, but one exactly 5 away does not, as the test is strict.
			var distance = guardPoint.position - target.position;
			distance.y = 0f;
			var distanceSqr = distance.sqrMagnitude;
			if (distanceSqr < Mathf.Pow(guardRange, 2))
			{
				return true;
			}

			return false;
		}

		private void ProcessAttackAction ()
		{
			if (currentTarget == null)
			{
				return;
			}

			if (playerEntity.isHurt)
			{
				return;
			}

			if (Time.time - lastAttackCommandInputTime < attackCommandInputInterval)
			{
				return;
			}

			if (Time.time - attackCooldownStartTime < attackCooldownDuration)
			{
				return;
			}

			var direction = currentTarget.position - agent.transform.position;
			direction.y = 0f;
			agent.LookAtDirection(direction);
			InputAttackCommand();

			lastAttackCommandInputTime = Time.time;

			// Each attack input counts one input interval toward the burst.
			elapsedAttackDuration += attackCommandInputInterval;
			// With defaults, each 0.3 s input adds 0.3. The seventh input reaches 2.1, which
			// passes 2, resets the total and starts a 0.5 s cooldown.
			if (elapsedAttackDuration > attackActionDuration)
			{
				elapsedAttackDuration = 0f;
				attackCooldownStartTime = Time.time;
			}
		}

		protected virtual void InputAttackCommand ()
		{
			var weapon = playerActionController.equippedWeapon;
			weapon.OnActionButtonDown();
			weapon.OnActionButtonUp();
		}
	}
}
