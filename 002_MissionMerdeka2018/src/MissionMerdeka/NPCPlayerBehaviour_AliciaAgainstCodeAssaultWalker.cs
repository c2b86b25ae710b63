/*
 * Controls an NPC ally that fights one walker enemy from a set of evade points. While the game is
 * started and the enemy still exists, each frame does one of two things. If the enemy is
 * immobilized, the ally fires its primary weapon at a fixed rate. Otherwise it picks an evade
 * point away from the enemy, paths to it through the inherited mover, and once there it rests,
 * then charges and releases the lightning-ball gadget in slot 0. Leaving a point or being hurt
 * cancels any charge. Start builds the evade point array from evadePointsGroup's children and
 * subscribes to the hurt event.
 */
using System.Linq;
using UnityEngine;

namespace MissionMerdeka {

    public class NPCPlayerBehaviour_AliciaAgainstCodeAssaultWalker : NPCPlayerBehaviour_Seek {

        public EnemyCodeAssaultWalker targetEnemy;
        public Transform evadePointsGroup;
        public float evadeDistance = 10f;
        public float restTime = 1f;
        public float chargeDuration = 3f;
        public float cooldownDuration = 10f;
        public float shootInterval = 0.5f;

        private Transform[] evadePoints;
        private Transform currentEvadePoint;
        /// <summary>
        /// The last two points the agent stood on. FindTargetEvadePoint skips both, so the agent
        /// does not go back to a spot it just left.
        /// </summary>
        private Transform previousReachedEvadePoint;
        private Transform reachedEvadePoint;
        private float elapsedRestTime;
        /// <summary>
        /// Seconds the secondary button has been held; the charge is released once this exceeds
        /// chargeDuration.
        /// </summary>
        private float elapsedGadgetChargeTime;
        private bool isCharging;
        /// <summary>
        /// Time of the last release. It starts at 0, so no charge begins until Time.time reaches
        /// cooldownDuration.
        /// </summary>
        private float lastFireTime;
        private float lastShootTime;

        protected override void Start()
        {
            base.Start();

            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;

            // Setup gadget.
            actionController.EquipGadget(GadgetId.LightningBall, 0);

            // Setup evade points.
            evadePoints = new Transform[evadePointsGroup.childCount];
            for (var i = 0; i < evadePointsGroup.childCount; i++) {
                evadePoints[i] = evadePointsGroup.GetChild(i);
            }

            // Register for hurt event.
            actionController.playerEntity.HurtEvent += OnAgentHurt;
        }

        protected override void Update()
        {
            if (Singleton<GameManager>.instance.gameState != GameState.Started) {
                return;
            }

            if (targetEnemy.isDestroyed) {
                return;
            }

            // While the enemy is immobilized, the agent skips evade point selection and pathing
            // and only turns and shoots.
            if (targetEnemy.isImmobilize) {
                UpdateWhenTargetDown();
                return;
            }

            // Find new evade point when the current agent position is isn't inside one of the evade points circle.
            FindTargetEvadePoint();

            Vector3 destination = currentEvadePoint.position;

            // Seek the evade point.
            if (Time.time - lastSeekPathTime > repathInterval) {
                lastSeekPathTime = Time.time;
                mover.SeekPath(agent.transform.position, destination);
            }
            mover.UpdateMover();

            // Apply movement direction.
            Vector3 dirToTarget = destination - agent.transform.position;
            dirToTarget.y = 0f;
            // Squared planar distance is compared with reachTargetDistance squared. For example, 2
            // units with reachTargetDistance 2.5 gives 4 <= 6.25, so the point counts as reached.
            reachedTarget = dirToTarget.sqrMagnitude <= Mathf.Pow(reachTargetDistance, 2f);
            if (reachedTarget || !mover.HasPath()) {
                agent.SetPlanarMovementDirection(Vector3.zero);
            } else {
                // Steering toward the mover's current waypoint, not the final destination, makes
                // the agent follow the path around obstacles.
                Vector3 moveDirection = mover.GetCurrentWaypoint() - agent.transform.position;
                moveDirection.y = 0f;
                moveDirection.Normalize();
                agent.SetPlanarMovementDirection(moveDirection);
            }

            // Both fields are rewritten on every frame spent on the point. After two such frames
            // they hold the same point, so only that one point is excluded from later searches.
            if (reachedTarget) {
                previousReachedEvadePoint = reachedEvadePoint;
                reachedEvadePoint = currentEvadePoint;
                UpdateWhenReachedTarget();
            } else {
                // Every frame the agent is travelling calls CancelCharge, so a charge is dropped
                // as soon as the agent leaves its point, and rest time starts over at each
                // arrival.
                CancelCharge();
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Clears the planar direction last set by Update so the agent stops moving.
            agent.SetPlanarMovementDirection(Vector3.zero);
        }

        private void FindTargetEvadePoint()
        {
            bool shouldFindNewEvadePoint = false;

            // Should find new evade point if:
            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            // A new point is chosen on every frame that any condition holds: the enemy targets
            // this agent's player entity, no point is chosen yet, or the agent is within
            // evadeDistance of the enemy on the ground plane.
            bool isTargetingPlayer = targetEnemy.currentTarget == actionController.playerEntity;
            Vector3 agentToTargetEnemy = targetEnemy.transform.position - agent.transform.position;
            agentToTargetEnemy.y = 0f;
            // Agent is targeted by enemy.
            if (
                isTargetingPlayer ||
                // No evade point is selected yet.
                currentEvadePoint == null ||
                // Agent's position is not in an evade point area.
                agentToTargetEnemy.sqrMagnitude < Mathf.Pow(evadeDistance, 2f)
            ) {
                shouldFindNewEvadePoint = true;
            }

            if (!shouldFindNewEvadePoint) {
                return;
            }

            Transform newEvadePoint = null;
            float closestSqrDistance = float.PositiveInfinity;

            // Sort evade points from the farthest to the closest.
            var sortedEvadePoints = evadePoints
                .SortBy(evadePoint =>
                {
                    Vector3 dirBetweenEnemyAndEvadePoint = targetEnemy.transform.position - evadePoint.position;
                    dirBetweenEnemyAndEvadePoint.y = 0f;
                    return dirBetweenEnemyAndEvadePoint.sqrMagnitude;
                }, -1)
                .ToList()
                ;

            for (var i = 0; i < sortedEvadePoints.Count; i++) {
                var evadePoint = sortedEvadePoints[i];

                // Ignore previous evade points.
                if (evadePoint == reachedEvadePoint || evadePoint == previousReachedEvadePoint) {
                    continue;
                }

                // Ignore if enemy is inside the evade point.
                Vector3 dirBetweenEnemyAndEvadePoint = targetEnemy.transform.position - evadePoint.position;
                dirBetweenEnemyAndEvadePoint.y = 0f;

                // Points within evadeDistance of the enemy are skipped. For example, with
                // evadeDistance 10, a point 8 units away gives 64 < 100 and is rejected.
                if (dirBetweenEnemyAndEvadePoint.sqrMagnitude < Mathf.Pow(evadeDistance, 2f)) {
                    continue;
                }

                // Look for the closest.
                Vector3 dirBetweenAgentAndEvadePoint = agent.transform.position - evadePoint.position;
                dirBetweenAgentAndEvadePoint.y = 0f;
                float sqrDistance = dirBetweenAgentAndEvadePoint.sqrMagnitude;

                // Look for the closest of them.
                if (sqrDistance < closestSqrDistance) {
                    closestSqrDistance = sqrDistance;
                    newEvadePoint = evadePoint;
                }
            }

            // If every point was excluded, the first point in sorted order is used, even if it was
            // just reached or lies near the enemy.
            if (newEvadePoint == null) {
                newEvadePoint = sortedEvadePoints[0];
            }

            this.currentEvadePoint = newEvadePoint;
        }

        private void CancelCharge()
        {
            // Resets the rest and charge timers so the next arrival starts with a full rest
            // period, then cancels the gadget itself.
            isCharging = false;
            elapsedRestTime = 0f;
            elapsedGadgetChargeTime = 0f;

            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            ChargeProjectileGadget gadget = (ChargeProjectileGadget)actionController.GetEquippedGadget(0);
            gadget.Cancel();
        }

        private void UpdateWhenReachedTarget()
        {
            // Look at the enemy.
            Vector3 dirToTarget = targetEnemy.transform.position - agent.transform.position;
            dirToTarget.y = 0f;
            agent.LookAtDirection(dirToTarget);

            // Only CancelCharge resets the rest time. After a release and the cooldown, the agent
            // therefore starts a new charge at once if it is still on the same point.
            elapsedRestTime += Time.deltaTime;

            if (elapsedRestTime > restTime) {

                // Check cooldown.
                bool stillOnCooldown = Time.time - lastFireTime < cooldownDuration;
                if (stillOnCooldown) {
                    return;
                }

                if (!isCharging) {
                    PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
                    ChargeProjectileGadget gadget = (ChargeProjectileGadget)actionController.GetEquippedGadget(0);
                    agent.playerActionController.OnSecondaryActionButtonDown(0);
                    // If the gadget cannot shoot, isCharging stays false. The button-down is
                    // retried next frame, and the charge timer stays at 0.
                    isCharging = gadget.canShoot;
                    elapsedGadgetChargeTime = 0f;
                } else {
                    agent.playerActionController.OnSecondaryActionButtonPressed(0);
                    elapsedGadgetChargeTime += Time.deltaTime;
                }

                // This check runs in the same frame as the hold, so the release comes on the first
                // frame the held time exceeds chargeDuration.
                if (elapsedGadgetChargeTime > chargeDuration) {
                    agent.playerActionController.OnSecondaryActionButtonUp(0);
                    isCharging = false;
                    lastFireTime = Time.time;
                }
            }
        }

        private void UpdateWhenTargetDown()
        {
            Vector3 dirToTarget = targetEnemy.transform.position - agent.transform.position;
            dirToTarget.y = 0f;
            agent.LookAtDirection(dirToTarget);

            // Each shot is a button down and up in the same frame, with shots spaced by
            // shootInterval.
            if (Time.time - lastShootTime > shootInterval) {
                lastShootTime = Time.time;
                agent.playerActionController.OnPrimaryActionButtonDown();
                agent.playerActionController.OnPrimaryActionButtonUp();
            }
        }

        private void OnAgentHurt(Entity entity, Entity attacker)
        {
            // A hit drops the charge without firing and restarts the rest timer, so the agent
            // rests again before recharging. lastFireTime is not updated, so no cooldown follows.
            CancelCharge();
            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            actionController.CancelGadget();
        }

        private void OnDrawGizmos()
        {
            // Draws the chosen evade point in the editor with a fixed radius of 2.5.
            if (currentEvadePoint != null) {
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(currentEvadePoint.position, 2.5f);
            }
        }

    }

}
