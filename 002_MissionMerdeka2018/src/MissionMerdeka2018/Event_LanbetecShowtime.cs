/*
 * Switches to battle music and plays the Lanbetec versus Trez cutscene. During it the fight
 * boundary is enabled, Bakar and Alicia are hidden, and Lanbetec and Trez are placed at their
 * standby points. Once the cutscene completes, the boss warning appears, enemies wake half a
 * second later, and Lanbetec becomes the selected player. The lock-on camera is set up before
 * control returns.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018
{
	/// <summary>
	/// Boss fight setup: staged cutscene, then Lanbetec becomes the active player with the camera
	/// locked onto Trez.
	/// </summary>
	public class Event_LanbetecShowtime : GameEventObject
	{
		public PlayerEntity playerLanbetec;
		public PlayerSpawner playerSpawner_Bakar;
		public PlayerSpawner playerSpawner_Alicia;
		public GameObject fightAreaBoundary;
		public GameObject flagPillar;
		public EnemyCodeSoldier[] enemyCodeSoldiers;
		public EnemyBoss_Trez enemyBoss_Trez;
		public Transform standbyPoint_Trez;
		public Transform standbyPoint_Lanbetec;
		public Vector3 bossFightCameraAngles;
		public Vector3 bossFightCameraOffset;
		public Vector3 bossFightCameraTargetOffset;
		public ViewController bossWarningViewController;
		public AudioClip battleMusic;

		public float bossFightCameraTransitionDuration = 2f;
		public float bossFightCameraDistance = -25f;

		public override IEnumerator Play ()
		{
			GameEventUtil.ToggleControlUI(false);
			GameEventUtil.ChangeBackgroundMusic(battleMusic);

			CutsceneManager.instance.Play("Cutscene_LanbetecVsTrez", delegate ()
			{
				fightAreaBoundary.SetActive(true);
				playerSpawner_Bakar.playerEntity.gameObject.SetActive(false);
				playerSpawner_Alicia.playerEntity.gameObject.SetActive(false);
				playerLanbetec.transform.position = standbyPoint_Lanbetec.position;
				playerLanbetec.transform.rotation = standbyPoint_Lanbetec.rotation;
				enemyBoss_Trez.transform.position = standbyPoint_Trez.position;
				enemyBoss_Trez.transform.rotation = standbyPoint_Trez.rotation;
			});
			yield return StartCoroutine(CutsceneManager.instance.WaitForCompleted());

			bossWarningViewController.Show();
			yield return new WaitForSeconds(0.5f);
			// Enemies are enabled only after the boss warning and its half second pause.
			EnableEnemyAction();
			// Lanbetec is added before switching, and the camera follows whichever player ends up
			// selected.
			PlayerCharactersManager.instance.AddPlayer(playerLanbetec);
			PlayerCharactersManager.instance.SwitchPlayer(playerLanbetec);
			MainCameraController.instance.SetTarget(PlayerCharactersManager.instance.selectedPlayer.transform);
			MainCameraController.instance.AddLockedOnTarget(enemyBoss_Trez.transform, enemyBoss_Trez.gameObject);

			// The cast assumes the scene camera is the lock-on variant. Primary target, distance
			// (default -25) and both offsets are assigned before enableLockOnMode is switched on.
			var lockOnCamera = MainCameraController.instance as MainCameraController_TargetLockOnMode;
			lockOnCamera.primaryLockedOnTarget = enemyBoss_Trez.transform;
			lockOnCamera.distance = bossFightCameraDistance;
			lockOnCamera.offset = bossFightCameraOffset;
			lockOnCamera.targetOffset = bossFightCameraTargetOffset;
			lockOnCamera.enableLockOnMode = true;

			// The control UI, hidden when Play began, returns only once the camera is fully set.
			GameEventUtil.ToggleControlUI(true);
		}

		/// <summary>
		/// Enables every listed code soldier component and then the Trez component.
		/// </summary>
		private void EnableEnemyAction ()
		{
			for (int i = 0; i < enemyCodeSoldiers.Length; i++)
			{
				enemyCodeSoldiers[i].enabled = true;
			}

			enemyBoss_Trez.enabled = true;
		}
	}
}
