/*
 * Stops the music and hides the control UI. Behind a transition, it resets the camera rotation,
 * shows the control room and makes Comot the only player at the spawn point, then returns control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MissionMerdeka2018
{
	public class Event_StadiumSystemActivation : GameEventObject
	{
		public GameObject controlRoom;
		public PlayerSpawner playerSpawner_Comot;
		public Transform playerSpawnPoint;
		public Door stadiumSystem;

		public override IEnumerator Play ()
		{
			AudioManager.StopMusic();
			GameEventUtil.ToggleControlUI(false);

			var playerEntity_Comot = playerSpawner_Comot.playerEntity;
			yield return StartCoroutine(CutsceneManager.instance.viewManager.ShowTransition(delegate ()
			{
				MainCameraController.instance.transform.rotation = MainCameraController.instance.defaultRotation;
				controlRoom.SetActive(true);
				playerEntity_Comot.gameObject.SetActive(true);
				playerEntity_Comot.transform.position = playerSpawnPoint.position;
				playerEntity_Comot.transform.rotation = playerSpawnPoint.rotation;

				// Iterating over a copy keeps the loop independent of any change RemovePlayer
				// makes to the manager's players list.
				var players = new List<PlayerEntity>(PlayerCharactersManager.instance.players);
				for (int i = 0; i < players.Count; i++)
				{
					PlayerCharactersManager.instance.RemovePlayer(players[i]);
					players[i].gameObject.SetActive(false);
				}
				PlayerCharactersManager.instance.AddPlayer(playerEntity_Comot);
				PlayerCharactersManager.instance.SwitchPlayer(playerEntity_Comot);

				// The snap follows SwitchPlayer, so the camera lands on Comot within the same
				// transition step.
				MainCameraController.instance.SnapToTarget();
			}, false));

			GameEventUtil.ToggleControlUI(true);
		}
	}
}
