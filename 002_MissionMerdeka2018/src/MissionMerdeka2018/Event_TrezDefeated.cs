/*
 * Freezes the fight after Trez falls. The selected player loses control and gains infinite HP,
 * remaining soldiers are disabled and the music fades. The camera drops lock-on, returns to its
 * default distance and offsets, and shows Trez for the first dialog. Behind a transition it then
 * follows Lanbetec while the enemy group hides, before the second dialog and the stadium system
 * event.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018
{
	public class Event_TrezDefeated : GameEventObject
	{
		public PlayerEntity playerLanbetec;
		public EnemyBoss_Trez enemyBoss_Trez;
		public GameObject enemyGroup;
		public EnemyCodeSoldier[] enemyCodeSoldiers;
		public GameEventObject event_StadiumSystemActivation;

		public override IEnumerator Play ()
		{
			GameEventUtil.ToggleControlUI(false);
			GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
			PlayerCharactersManager.instance.selectedPlayer.infiniteHp = true;

			for (int i = 0; i < enemyCodeSoldiers.Length; i++)
			{
				// Null entries are skipped, so soldiers destroyed during the fight may remain in
				// the array.
				if (enemyCodeSoldiers[i] != null)
				{
					enemyCodeSoldiers[i].enabled = false;
				}
			}

			AudioManager.CrossFadeMusic(null, 1f);
			yield return new WaitForSeconds(2f);

			MainCameraController.instance.distance = MainCameraController.instance.defaultDistance;
			MainCameraController.instance.offset = MainCameraController.instance.defaultOffset;
			MainCameraController.instance.targetOffset = MainCameraController.instance.defaultTargetOffset;
			MainCameraController.instance.ClearAllLockedOnTargets();
			var lockOnCamera = MainCameraController.instance as MainCameraController_TargetLockOnMode;
			// Lock-on is switched off only when the camera is the lock-on variant.
			if (lockOnCamera != null)
			{
				lockOnCamera.enableLockOnMode = false;
			}
			MainCameraController.instance.SetTarget(enemyBoss_Trez.transform);

			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_TrezDefeated_1"));
			yield return StartCoroutine(CutsceneManager.instance.viewManager.ShowTransition(delegate ()
			{
				MainCameraController.instance.SetTarget(playerLanbetec.transform);
				enemyGroup.SetActive(false);
			}, false));
			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_TrezDefeated_2"));

			event_StadiumSystemActivation.PlayEvent();
		}
	}
}
