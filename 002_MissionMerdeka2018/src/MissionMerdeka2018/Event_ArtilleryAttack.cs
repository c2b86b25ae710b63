/*
 * Runs the artillery stage as a coroutine. It activates the enemies and artillery, starts a firing
 * loop, and plays two cutscenes and a dialog while players and the protected target are
 * invulnerable. It then moves the first player to a destination and waits until every artillery
 * weapon is off. Next it waits for a started, unpaused game, makes players and the target
 * invulnerable, removes the barrier, enemies and music, shows a closing dialog, and starts the
 * enemy siege event. Firing speed follows how many weapons remain on and is recomputed whenever
 * one switches off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MissionMerdeka2018 {

    public class Event_ArtilleryAttack : GameEventObject {

        public Entity targetToProtect;
        public GameObject flagBarrier;
        public Transform playerDestination;
        public GameObject artilleryWeaponsGroup;
        public ArtilleryWeapon[] artilleryWeapons;
        public ViewController flagStatsPanel;
        public ViewController goldEnemyPanel;
        public GameObject goldEnemyGroup;
        public GameObject othersEnemyGroup;
        public GameObject enemyGroup;
        public float artilleryWeaponFireIntervalMin = 2f;
        public float artilleryWeaponFireIntervalMax = 5f;
        public GameEventObject event_EnemySiege;

        private float lastArtilleryWeaponFireTime;
        /// <summary>
        /// Seconds between shots in ProcessFiring. Play sets it to 0.5 during the opening cutscene,
        /// and UpdateArtilleryWeaponFireInterval rescales it afterwards.
        /// </summary>
        private float artilleryWeaponFireInterval = 3f;
        /// <summary>
        /// Both the firing loop and Play's wait read this flag; OnArtilleryWeaponOff and
        /// ProcessFiring both set it.
        /// </summary>
        private bool isAllArtilleryWeaponsDisabled;

        protected override void Start()
        {
            base.Start();

            // Setup artillery weapon event handler.
            for (var i = 0; i < artilleryWeapons.Length; i++) {
                // Each switch-off refreshes the all-disabled flag and the interval, so the firing
                // loop's next wait uses the slower rate.
                artilleryWeapons[i].switchOffEvent.AddListener(OnArtilleryWeaponOff);
            }
        }

        private void OnArtilleryWeaponOff()
        {
            isAllArtilleryWeaponsDisabled = IsAllArtilleryWeaponsDisabled();
            UpdateArtilleryWeaponFireInterval();
        }

        public override IEnumerator Play()
        {
            enemyGroup.SetActive(true);
            artilleryWeaponsGroup.SetActive(true);
            // The short interval makes the artillery fire rapidly while the cutscene plays; it is
            // replaced right after the cutscene completes.
            artilleryWeaponFireInterval = 0.5f;
            // This loop runs alongside Play and ends by itself once all weapons are off or the
            // protected target is destroyed.
            StartCoroutine(ProcessFiring());

            // Prepare for cutscene.
            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayersInfiniteHp(true);
            targetToProtect.infiniteHp = true;

            Singleton<CutsceneManager>.instance.Play("Cutscene_ArtilleryAttack");

            // Wait.
            yield return StartCoroutine(Singleton<CutsceneManager>.instance.WaitForCompleted());

            // Switches from the fast cutscene rate to a rate based on how many weapons are still
            // on.
            UpdateArtilleryWeaponFireInterval();

            // Show dialog.
            yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_ArtilleryAttack"));

            // Play player leap and fly cutscene.
            Singleton<CutsceneManager>.instance.Play("Cutscene_PlayerLeap");

            // Wait.
            yield return StartCoroutine(Singleton<CutsceneManager>.instance.WaitForCompleted());

            // Restore some stuff.
            GameEventUtil.TogglePlayersInfiniteHp(false);
            targetToProtect.infiniteHp = false;
            GameEventUtil.ToggleControlUI(true);

            // Relocate the player to the destination.
            PlayerEntity activePlayer = Singleton<PlayerCharactersManager>.instance.players[0];
            activePlayer.transform.position = playerDestination.position;
            activePlayer.transform.rotation = playerDestination.rotation;

            // Snap camera position.
            Singleton<MainCameraController>.instance.SnapToTarget();

            goldEnemyPanel.Show();
            goldEnemyGroup.SetActive(true);
            othersEnemyGroup.SetActive(true);

            // Wait for the player do what they want to do: destroying all artillery weapons.
            while (!isAllArtilleryWeaponsDisabled) {
                yield return null;
            }

            // Give it time for the player, in case when the game is paused.
            while (Singleton<GameManager>.instance.gameState != GameState.Started || Singleton<GameManager>.instance.isPaused) {
                yield return null;
            }

            // Make player infinity HP.
            var players = Singleton<PlayerCharactersManager>.instance.players;
            for (var i = 0; i < players.Count; i++) {
                players[i].infiniteHp = true;
            }

            flagStatsPanel.Close();
            targetToProtect.infiniteHp = true;
            flagBarrier.SetActive(false);
            enemyGroup.SetActive(false);
            AudioManager.StopMusic();

            // Controls stay off from here; this coroutine does not turn them back on.
            GameEventUtil.ToggleControlUI(false);

            yield return new WaitForSeconds(1f);

            // Invoke "the crisis is now over" dialog.
            yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_CrisisOver"));

            // Trigger enemy siege event.
            event_EnemySiege.PlayEvent();
        }

        private IEnumerator ProcessFiring()
        {
            while (true) {
                isAllArtilleryWeaponsDisabled = IsAllArtilleryWeaponsDisabled();
                if (isAllArtilleryWeaponsDisabled) {
                    break;
                }

                if (targetToProtect.isDestroyed) {
                    break;
                }

                TriggerArtilleryWeapon();
                // The interval is read on each pass, so changes from
                // UpdateArtilleryWeaponFireInterval take effect on the next wait.
                yield return new WaitForSeconds(artilleryWeaponFireInterval);
            }
        }

        private void UpdateArtilleryWeaponFireInterval()
        {
            // A float counter makes the ratio below a float division; int division would turn 3 of
            // 4 into 0.
            float onCount = 0;
            for (var i = 0; i < artilleryWeapons.Length; i++) {
                if (artilleryWeapons[i].isOn) {
                    onCount++;
                }
            }

            float onRatio = onCount / artilleryWeapons.Length;
            // Fewer weapons on means longer gaps. With 4 weapons and 3 on, the ratio is 0.75 and
            // Lerp(2, 5, 0.25) = 2.75 s; all on gives 2 s and none gives 5 s.
            artilleryWeaponFireInterval = Mathf.Lerp(artilleryWeaponFireIntervalMin, artilleryWeaponFireIntervalMax, 1f - onRatio);
        }

        private void TriggerArtilleryWeapon()
        {
            List<ArtilleryWeapon> activeArtilleryWeapons = new List<ArtilleryWeapon>();
            for (var i = 0; i < artilleryWeapons.Length; i++) {
                if (artilleryWeapons[i].isOn) {
                    activeArtilleryWeapons.Add(artilleryWeapons[i]);
                }
            }

            // When no weapon is on, nothing fires; otherwise one of the weapons that are on is
            // picked uniformly at random.
            if (activeArtilleryWeapons.Count > 0) {
                var artilleryWeapon = activeArtilleryWeapons[Random.Range(0, activeArtilleryWeapons.Count)];
                artilleryWeapon.Fire();
            }
        }

        /// <summary>
        /// Also returns true for an empty array.
        /// </summary>
        private bool IsAllArtilleryWeaponsDisabled()
        {
            for (var i = 0; i < artilleryWeapons.Length; i++) {
                if (artilleryWeapons[i].isOn) {
                    return false;
                }
            }

            return true;
        }

    }

}
