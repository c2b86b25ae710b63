/*
 * Plays the closing ceremony. It switches to the ceremony music, hides the control UI, and starts
 * the ceremony cutscene with a callback. The callback hides the spawned players and the control
 * room and turns the listed objects on or off. The coroutine then turns on the projector lights,
 * waits for the cutscene to complete, hides the stadium and starts the ending event.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018 {

    public class Event_CeremonyOpening : GameEventObject {

        public GameObject stadium;
        public PlayerSpawner[] playerSpawners;
        public GameObject controlRoom;
        public GameObject[] objectsToActivate;
        public GameObject[] objectsToDeactivate;
        public SwitchableObject[] projectorLights;
        public AudioClip ceremonyMusic;
        public GameEventObject event_Ending;

        public override IEnumerator Play()
        {
            // Change music.
            GameEventUtil.ChangeBackgroundMusic(ceremonyMusic);

            // Disable control UI.
            GameEventUtil.ToggleControlUI(false);

            // Play cutscene.
            Singleton<CutsceneManager>.instance.Play("Cutscene_CeremonyOpening", () =>
            {
                for (var i = 0; i < playerSpawners.Length; i++) {
                    playerSpawners[i].playerEntity.gameObject.SetActive(false);
                }

                controlRoom.SetActive(false);

                for (var i = 0; i < objectsToActivate.Length; i++) {
                    objectsToActivate[i].SetActive(true);
                }

                for (var i = 0; i < objectsToDeactivate.Length; i++) {
                    objectsToDeactivate[i].SetActive(false);
                }
            });

            // Turn on projector lights.
            for (var i = 0; i < projectorLights.Length; i++) {
                // The lights switch on right after the cutscene starts, without waiting for it to
                // finish.
                projectorLights[i].isOn = true;
            }

            // Wait for cutscene to be complete.
            yield return StartCoroutine(Singleton<CutsceneManager>.instance.WaitForCompleted());

            // Disable the stadium.
            stadium.SetActive(false);

            event_Ending.PlayEvent();
        }

    }

}
