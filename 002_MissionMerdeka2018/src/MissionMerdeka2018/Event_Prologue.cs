/*
 * Plays the intro cutscene and parks the disabled main camera at a fixed point for the prologue
 * dialog. A shake, quake sound and music stop follow, then exclamation icons over active spawned
 * players and the intrusion dialog. Comot is then removed, and control, battle music and the
 * camera return before the flag defense event starts.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018
{
	public class Event_Prologue : GameEventObject
	{
		public PlayerSpawner[] playerSpawners;
		public PlayerSpawner playerSpawner_Comot;
		public Transform cameraFocusPoint;
		public CameraShakeBehaviour cameraShaker;
		public AudioClip quakeSound;
		public AudioClip battleMusic;
		public GameEventObject event_DefenseOfTheFlag;

		public override IEnumerator Play ()
		{
			GameEventUtil.ToggleControlUI(false);

			CutsceneManager.instance.Play("Cutscene_Intro", null);
			yield return StartCoroutine(CutsceneManager.instance.WaitForCompleted());

			yield return null;

			// With the controller disabled, the hand-set pose holds until the controller is
			// re-enabled near the end.
			MainCameraController.instance.enabled = false;
			MainCameraController.instance.transform.position = cameraFocusPoint.position;
			MainCameraController.instance.transform.rotation = cameraFocusPoint.rotation;

			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_Prologue"));

			cameraShaker.Shake();
			AudioManager.PlaySoundOneShot(quakeSound);
			AudioManager.StopMusic();
			yield return new WaitForSeconds(1f);

			for (int i = 0; i < playerSpawners.Length; i++)
			{
				var playerEntity = playerSpawners[i].playerEntity;
				if (playerEntity.gameObject.activeInHierarchy) GameEventUtil.DisplayExclamationIcon(playerEntity);
			}
			yield return new WaitForSeconds(1f);

			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_EnemyIntrusion"));

			PlayerCharactersManager.instance.RemovePlayer(playerSpawner_Comot.playerEntity);
			playerSpawner_Comot.playerEntity.gameObject.SetActive(false);

			GameEventUtil.ToggleControlUI(true);
			GameEventUtil.ChangeBackgroundMusic(battleMusic);

			MainCameraController.instance.enabled = true;

			event_DefenseOfTheFlag.PlayEvent();
		}
	}
}
