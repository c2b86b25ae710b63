/*
 * Runs the flag defense stage. It blocks the entrance hooks, sets the camera distance, softens
 * screen shake, activates two NPC allies and starts the enemy horde. It then waits until the
 * horde's destroyed count reaches the objective and the game is running unpaused. After that it
 * stops spawning, restores shake, and plays the barrier cutscene with players and the flag
 * invulnerable. Finally it waits three seconds, reopens the hooks and starts the artillery event.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018 {

    public class Event_DefenseOfTheFlag : GameEventObject {

        public Entity targetToProtect;
        public int objectiveDestroyedEnemyCount = 100;
        public NPCPlayerBehaviour npc_Bakar;
        public NPCPlayerBehaviour npc_Alicia;
        public EnemyHordeManager enemyHordeManager;
        public FlagStatsPanelController flagStatsPanelController;
        public HookableObject[] entranceHooks;
        public GameEventObject event_ArtilleryAttack;
        public float cameraDistance = -25f;
        /// <summary>
        /// Scales both shake strength and vibrato during the horde; 0.3 keeps 30% of normal shake
        /// until both are reset to 1.
        /// </summary>
        public float globalShakeSettingsMultiplier = 0.3f;

        public override IEnumerator Play()
        {
            // Disable entrance hooks.
            ToggleEntranceHooks(false);

            Singleton<MainCameraController>.instance.distance = cameraDistance;

            flagStatsPanelController.Show();

            MainCameraController.GlobalShakeStrengthMultiplier = globalShakeSettingsMultiplier;
            MainCameraController.GlobalShakeVibratoMultiplier = globalShakeSettingsMultiplier;

            // Enable NPCs.
            npc_Bakar.Activate();
            npc_Alicia.Activate();

            // Start defense of the flag.
            enemyHordeManager.gameObject.SetActive(true);
            enemyHordeManager.StartSpawnEnemies();

            // Spawning continues during this wait. With the default of 100, the wait ends on the
            // first frame the count reaches 100.
            while (enemyHordeManager.destroyedEnemyCount < objectiveDestroyedEnemyCount) {
                yield return null;
            }

            // Give it time for the player, in case when the game is paused.
            while (Singleton<GameManager>.instance.gameState != GameState.Started || Singleton<GameManager>.instance.isPaused) {
                yield return null;
            }

            // Disable spawners.
            enemyHordeManager.StopSpawnEnemies();

            MainCameraController.GlobalShakeStrengthMultiplier = 1f;
            MainCameraController.GlobalShakeVibratoMultiplier = 1f;

            // Prepare for cutscene.
            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayersInfiniteHp(true);
            targetToProtect.infiniteHp = true;

            Singleton<CutsceneManager>.instance.Play("Cutscene_BarrierActivation");

            // Wait.
            yield return StartCoroutine(Singleton<CutsceneManager>.instance.WaitForCompleted());

            // Restore some stuff.
            GameEventUtil.TogglePlayersInfiniteHp(false);
            targetToProtect.infiniteHp = false;
            GameEventUtil.ToggleControlUI(true);

            yield return new WaitForSeconds(3f);

            ToggleEntranceHooks(true);
            event_ArtilleryAttack.PlayEvent();
        }

        /// <summary>
        /// The hooks are disabled at the start of the stage and enabled again just before the
        /// artillery event begins.
        /// </summary>
        private void ToggleEntranceHooks(bool isHookable)
        {
            for (var i = 0; i < entranceHooks.Length; i++) {
                entranceHooks[i].isHookable = isHookable;
            }
        }

    }

}
