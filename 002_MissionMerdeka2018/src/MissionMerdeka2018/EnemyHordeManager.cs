/*
 * Spawns pooled enemies in waves at randomly chosen spawn points and steers them toward a shared
 * attack target. StartSpawnEnemies starts a coroutine that takes each wave's size from
 * spawnCountRange and caps it by maxAliveEnemyCount. The coroutine picks each enemy type through
 * RandomHelper.ChooseProbability with the configured weights, then waits an interval taken from
 * spawnIntervalRange. Update drops dead or missing enemies from the tracked list and retargets
 * survivors to attackTarget when they have no target or attackTarget is closer. Death events count
 * kills into destroyedEnemyCount, which callers poll.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018 {

    public class EnemyHordeManager : MonoBehaviour {

        [System.Serializable]
        public class EnemySpawnInfo {

            public GenericEnemy enemyPrefab;
            /// <summary>
            /// Relative weight passed to RandomHelper.ChooseProbability. Start copies these weights
            /// into enemyWaveProbabilityList at the same indices.
            /// </summary>
            public float spawnProbability = 1f;

        }

        public Entity attackTarget;
        public int maxAliveEnemyCount = 30;
        public IntRange spawnCountRange = new IntRange(2, 5);
        public FloatRange spawnIntervalRange = new FloatRange(2f, 5f);
        public Transform[] spawnPoints;
        public Transform spawnedEnemiesContainer;
        public EnemySpawnInfo[] enemySpawnInfoList;
        public bool spawningOnStart;

        private Coroutine updateEnemyHordeCoroutine;
        private System.Collections.Generic.List<GenericEnemy> spawnedEnemies = new System.Collections.Generic.List<GenericEnemy>();
        /// <summary>
        /// Weights parallel to enemySpawnInfoList, so the chosen index selects the matching spawn
        /// info.
        /// </summary>
        private float[] enemyWaveProbabilityList;

        /// <summary>
        /// Counts every spawn ever made, not the enemies alive now; the alive count is
        /// spawnedEnemies.Count.
        /// </summary>
        public int spawnedEnemyCount { get; private set; }
        public int destroyedEnemyCount { get; set; }

        private void Start()
        {
            enemyWaveProbabilityList = new float[enemySpawnInfoList.Length];
            for (var i = 0; i < enemySpawnInfoList.Length; i++) {
                enemyWaveProbabilityList[i] = enemySpawnInfoList[i].spawnProbability;
                // Each prefab gets its own pool, and SpawnEnemy draws from it.
                ObjectPool.CreatePool(enemySpawnInfoList[i].enemyPrefab);
            }

            if (spawningOnStart) {
                StartSpawnEnemies();
            }
        }

        private void Update()
        {
            for (var i = 0; i < spawnedEnemies.Count; i++) {
                var spawnedEnemy = spawnedEnemies[i];
                if (spawnedEnemy == null || spawnedEnemy.isDestroyed) {
                    // Decrementing i after RemoveAt stops the next element, which has shifted into
                    // slot i, from being skipped.
                    spawnedEnemies.RemoveAt(i);
                    i--;
                    continue;
                }

                // If the enemy doesn't have target, choose attack target as its target.
                if (spawnedEnemy.currentTarget == null) {
                    spawnedEnemy.SetCurrentTarget(attackTarget);
                } else if (spawnedEnemy.currentTarget != attackTarget) {
                    // If the attack target is closer, switch target to the attack target.

                    Vector3 toCurrentTargetDir = spawnedEnemy.currentTarget.transform.position - spawnedEnemy.transform.position;
                    Vector3 toAttackTargetDir = attackTarget.transform.position - spawnedEnemy.transform.position;

                    // Squared distances avoid square roots. An enemy 10 units from its current
                    // target (100) and 6 from attackTarget (36) switches to attackTarget.
                    if (toAttackTargetDir.sqrMagnitude < toCurrentTargetDir.sqrMagnitude) {
                        spawnedEnemy.SetCurrentTarget(attackTarget);
                    }
                }
            }
        }

        public void StartSpawnEnemies()
        {
            // Stopping first ensures only one wave loop runs, even if this method is called twice.
            StopSpawnEnemies();

            updateEnemyHordeCoroutine = StartCoroutine(UpdateEnemyHorde());
        }

        public void StopSpawnEnemies()
        {
            if (updateEnemyHordeCoroutine != null) {
                StopCoroutine(updateEnemyHordeCoroutine);
                updateEnemyHordeCoroutine = null;
            }
        }

        private IEnumerator UpdateEnemyHorde()
        {
            while (true) {
                // IntRange converts implicitly to an int here, giving this wave's size.
                int spawnCount = spawnCountRange;

                if (spawnedEnemies.Count + spawnCount > maxAliveEnemyCount) {
                    // Clamps the wave to the free slots. For example, 28 alive, a draw of 4 and a
                    // cap of 30 spawn 2.
                    spawnCount = maxAliveEnemyCount - spawnedEnemies.Count;
                }

                // At or over the cap, the loop checks again every frame instead of waiting a full
                // interval, so a wave follows as soon as a slot frees up.
                if (spawnCount <= 0) {
                    yield return null;
                    continue;
                }

                for (var i = 0; i < spawnCount; i++) {
                    int chosenEnemySpawnInfoIndex = RandomHelper.ChooseProbability(enemyWaveProbabilityList);
                    EnemySpawnInfo spawnInfo = enemySpawnInfoList[chosenEnemySpawnInfoIndex];
                    // Random.Range with int arguments excludes the upper bound, so the index
                    // always falls inside spawnPoints.
                    Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                    SpawnEnemy(spawnInfo.enemyPrefab, spawnPoint);
                }

                float spawnInterval = spawnIntervalRange;
                yield return new WaitForSeconds(spawnInterval);
            }
        }

        private void SpawnEnemy(GenericEnemy enemyPrefab, Transform spawnPoint)
        {
            var spawnedEnemy = ObjectPool.Spawn(enemyPrefab);
            spawnedEnemies.Add(spawnedEnemy);

            var spawnedEnemyTransform = spawnedEnemy.transform;
            spawnedEnemyTransform.SetParent(spawnedEnemiesContainer);
            spawnedEnemyTransform.position = spawnPoint.position;
            spawnedEnemyTransform.rotation = spawnPoint.rotation;
            // Parent, position and rotation are set before activation, so the enemy appears at the
            // spawn point.
            spawnedEnemy.gameObject.SetActive(true);
            spawnedEnemy.ResetStats();

            spawnedEnemy.shouldToggleAlertIconOnTargetDetected = false;

            // Pooled enemies are reused, so the handler is removed before it is added again,
            // keeping one subscription per enemy.
            spawnedEnemy.DeathEvent -= OnEnemyDestroyed;
            spawnedEnemy.DeathEvent += OnEnemyDestroyed;

            spawnedEnemyCount++;
        }

        private void OnEnemyDestroyed(Entity entity, Entity attacker)
        {
            var enemy = entity as GenericEnemy;
            if (enemy != null) {
                // This removal and the pruning in Update both shrink the alive list.
                // destroyedEnemyCount goes up on every death event, whatever the entity type.
                spawnedEnemies.Remove(enemy);
            }

            destroyedEnemyCount++;
        }

    }

}
