/*
 * Drives an NPC that fights from one spot. While the game is started, each frame it faces and
 * throws its yoyo at the weapon's nearest target, or else at the last entity that hurt it. After a
 * hit it strafes away. Start subscribes OnAgentHurt, which records the attacker and picks an evade
 * direction by raycasting for free space; Update then moves along that direction until the agent
 * stalls. Activate lowers the equipped weapon to level 1, and Deactivate restores the level and
 * refills hp, so Activate must run first to capture the original level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MissionMerdeka {

    public class NPCPlayerBehaviour_AliTrapped : NPCPlayerBehaviour {

        public LayerMask obstacleLayers = -1;
        public float obstacleRaycastDistance = 5f;
        public float attackInterval = 0.5f;
        public float idleDistanceToStopEvade = 0.5f;
        public float idleDurationToStopEvade = 1f;

        /// <summary>
        /// Time of the last throw. It starts at 0, so the first throw waits until Time.time exceeds
        /// attackInterval.
        /// </summary>
        private float lastAttackTime;
        private bool shouldEvade;
        private Vector3 evadeDirection;
        private Entity attacker;
        private Vector3 lastAgentPosition;
        private float elapsedIdleTime;
        /// <summary>
        /// Only Activate captures this value, and Deactivate writes it back, so it still holds 0 if
        /// Deactivate runs without an earlier Activate.
        /// </summary>
        private int originalWeaponLevel;

        protected override void Start()
        {
            base.Start();

            // Register for hurt event.
            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            actionController.playerEntity.HurtEvent += OnAgentHurt;
        }

        public override void Activate()
        {
            base.Activate();

            // Decrease weapon level.
            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            originalWeaponLevel = actionController.equippedWeapon.level;
            actionController.equippedWeapon.level = 1;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            // Restore weapon level.
            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            actionController.equippedWeapon.level = originalWeaponLevel;

            // Restore agent hp.
            actionController.playerEntity.hp = actionController.playerEntity.hpMax;
        }

        private void Update()
        {
            if (Singleton<GameManager>.instance.gameState != GameState.Started) {
                return;
            }

            PlayerActionController actionController = (PlayerActionController)agent.playerActionController;
            YoyoWeapon weapon = (YoyoWeapon)actionController.equippedWeapon;

            // When the weapon has no nearest target, fall back to the attacker recorded by
            // OnAgentHurt; that field is only replaced by a later hit that has an attacker.
            Transform attackTarget = weapon.nearestTarget;
            if (attackTarget == null && attacker != null) {
                attackTarget = attacker.transform;
            }

            // Look at the attack direction, then attack.
            if (attackTarget != null) {

                // Look at attack target.
                Vector3 dirToAttack = attackTarget.position - agent.transform.position;
                // Zeroing y keeps the look rotation on the horizontal plane.
                dirToAttack.y = 0f;
                agent.LookAtDirection(dirToAttack);

                // With attackInterval 0.5, throws happen at most about twice a second, whatever
                // the frame rate.
                if (Time.time - lastAttackTime > attackInterval) {
                    lastAttackTime = Time.time;
                    weapon.Throw(attackTarget);
                }

            }

            // Takes cover.
            if (shouldEvade) {
                agent.SetPlanarMovementDirection(evadeDirection);

                // End the evade.
                Vector3 agentDelta = agent.transform.position - lastAgentPosition;
                // Squared lengths avoid a square root. With idleDistanceToStopEvade 0.5 the
                // threshold is 0.25, so any frame that moves the agent less than 0.5 units counts
                // as idle.
                bool notMoving = agentDelta.sqrMagnitude < Mathf.Pow(idleDistanceToStopEvade, 2f);
                if (notMoving) {
                    elapsedIdleTime += Time.deltaTime;

                    // The evade ends only when idle frames add up past idleDurationToStopEvade (1
                    // s by default) with no moving frame between them, because a moving frame
                    // resets the timer to zero.
                    if (elapsedIdleTime > idleDurationToStopEvade) {
                        shouldEvade = false;
                        elapsedIdleTime = 0f;
                    }
                } else {
                    elapsedIdleTime = 0f;
                }

                // Storing this frame's position makes the next frame's check measure movement per
                // frame.
                lastAgentPosition = agent.transform.position;
            } else {
                // When it is not evading, the agent holds position and keeps fighting from where
                // it stands.
                agent.SetPlanarMovementDirection(Vector3.zero);
            }
        }

        private void OnAgentHurt(Entity entity, Entity attacker)
        {
            // A hit without an attacker leaves the stored attacker and the evade state unchanged.
            if (attacker != null) {
                this.attacker = attacker;

                // Look at enemy.
                Vector3 dirToEnemy = attacker.transform.position - agent.transform.position;
                dirToEnemy.y = 0f;
                agent.LookAtDirection(dirToEnemy);

                // Start evading.
                shouldEvade = true;

                // Validate whether the evade direction is an obstacle.
                List<RaycastHit> raycastHits = new List<RaycastHit>();

                // Directions are tried in the order right, left, back, ignoring triggers. The
                // first ray that hits nothing on obstacleLayers within obstacleRaycastDistance
                // becomes the evade direction. Forward, toward the enemy just faced, is never
                // tried.
                RaycastHit right;
                Physics.Raycast(agent.transform.position, agent.transform.right, out right, obstacleRaycastDistance, obstacleLayers, QueryTriggerInteraction.Ignore);
                raycastHits.Add(right);
               
                if (right.collider == null) {
                    evadeDirection = agent.transform.right;
                    return;
                }

                RaycastHit left;
                Physics.Raycast(agent.transform.position, -agent.transform.right, out left, obstacleRaycastDistance, obstacleLayers, QueryTriggerInteraction.Ignore);
                raycastHits.Add(left);
                if (left.collider == null) {
                    evadeDirection = -agent.transform.right;
                    return;
                }

                RaycastHit back;
                Physics.Raycast(agent.transform.position, -agent.transform.forward, out back, obstacleRaycastDistance, obstacleLayers, QueryTriggerInteraction.Ignore);
                raycastHits.Add(back);
                if (back.collider == null) {
                    evadeDirection = -agent.transform.forward;
                    return;
                }

                // Evade direction will be to the farthest empty space.
                RaycastHit frontMostHit = new RaycastHit();
                float maxDistance = float.NegativeInfinity;
                for (var i = 0; i < raycastHits.Count; i++) {
                    if (raycastHits[i].distance > maxDistance) {
                        frontMostHit = raycastHits[i];
                        maxDistance = raycastHits[i].distance;
                    }
                }

                evadeDirection = frontMostHit.point - agent.transform.position;
                evadeDirection.y = 0f;
            }
        }

    }

}
