/*
 * Behind a transition, the selected player is removed and hidden and the camera is placed by hand.
 * The enemy group appears, and Bakar and Alicia are parked with their NPC behaviours off. Three
 * camera focus and dialog steps follow, with music changes between them. Then comes the reveal, in
 * which soldiers and allies react to Lanbetec. Last, the showtime event starts.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018
{
	/// <summary>
	/// Siege cutscene: swaps the current player out, reveals Lanbetec from a disguised soldier, arms
	/// him, and hands off to the showtime event.
	/// </summary>
	public class Event_EnemySiege : GameEventObject
	{
		public GameObject flagPillar;
		public NPCPlayerBehaviour npc_Bakar;
		public NPCPlayerBehaviour npc_Alicia;
		public PlayerSpawner playerSpawner_Bakar;
		public PlayerSpawner playerSpawner_Alicia;
		public Transform playerStandbyPoint1;
		public Transform playerStandbyPoint2;
		public Transform siegeEventFocusPoint;
		public Transform playersInDangerFocusPoint;
		public Transform lanbetecRevelationFocusPoint;
		public GameObject lanbetecRevelationEffect;
		public GameObject enemyGroup;
		public EnemyCodeSoldier codeSoldierInDisguise;
		public EnemyCodeSoldier[] enemyCodeSoldiers;
		public PlayerEntity playerLanbetec;
		public AudioClip dangerMusic;
		public AudioClip lanbetecTheme;
		public GameEventObject event_LanbetecShowtime;

		public float siegeEventFocusPointOffset = -5f;
		public float siegeEventFocusDuration = 2f;
		public float playersInDangerFocusDuration = 2f;
		public float lanbetecRevelationFocusDuration = 2f;

		public override IEnumerator Play ()
		{
			GameEventUtil.ToggleControlUI(false);

			// Play waits for the transition coroutine to finish, with this delegate handed to it,
			// before the music changes.
			yield return StartCoroutine(CutsceneManager.instance.viewManager.ShowTransition(delegate ()
			{
				flagPillar.SetActive(false);

				var selectedPlayer = PlayerCharactersManager.instance.selectedPlayer;
				// After this removal no playable character remains until the showtime event adds
				// Lanbetec as a player.
				PlayerCharactersManager.instance.RemovePlayer(selectedPlayer);
				selectedPlayer.gameObject.SetActive(false);

				// With no target set, the camera is posed at the focus point. It is then moved
				// along its own forward axis by siegeEventFocusPointOffset; with the default -5 it
				// ends 5 units behind the point, facing the same way.
				MainCameraController.instance.SetTarget(null);
				var cachedTransform = MainCameraController.instance.transform;
				cachedTransform.position = siegeEventFocusPoint.position;
				cachedTransform.rotation = siegeEventFocusPoint.rotation;
				cachedTransform.position += cachedTransform.forward * siegeEventFocusPointOffset;

				enemyGroup.SetActive(true);
				// Disabling each NPC behaviour stops its Update from steering the entity while it
				// stands at the standby point it is moved to.
				npc_Bakar.enabled = false;
				playerSpawner_Bakar.playerEntity.transform.position = playerStandbyPoint1.position;
				playerSpawner_Bakar.playerEntity.transform.rotation = playerStandbyPoint1.rotation;
				npc_Alicia.enabled = false;
				playerSpawner_Alicia.playerEntity.transform.position = playerStandbyPoint2.position;
				playerSpawner_Alicia.playerEntity.transform.rotation = playerStandbyPoint2.rotation;
			}, false));

			GameEventUtil.ChangeBackgroundMusic(dangerMusic);
			AudioManager.PlayMusic();

			// Each camera focus coroutine is awaited before its dialog, so every dialog opens with
			// the camera already at that point.
			yield return StartCoroutine(GameEventUtil.CameraFocusAt(siegeEventFocusPoint, siegeEventFocusDuration));
			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_EnemySiege"));

			yield return StartCoroutine(GameEventUtil.CameraFocusAt(playersInDangerFocusPoint, playersInDangerFocusDuration));
			yield return new WaitForSeconds(1f);
			GameEventUtil.ChangeBackgroundMusic(lanbetecTheme);
			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_LanbetecRevealed"));

			yield return StartCoroutine(GameEventUtil.CameraFocusAt(lanbetecRevelationFocusPoint, lanbetecRevelationFocusDuration));
			yield return new WaitForSeconds(0.2f);
			// The disguised soldier is hidden in the same frame Lanbetec is shown, so both never
			// appear at once.
			codeSoldierInDisguise.gameObject.SetActive(false);
			lanbetecRevelationEffect.SetActive(true);
			playerLanbetec.gameObject.SetActive(true);
			// Lanbetec stays uncontrollable until the showtime event adds him as a player.
			GameEventUtil.TogglePlayerControllability(playerLanbetec, false);
			// His gadgets are set up while he is still uncontrollable, before anyone reacts to him
			// on screen.
			InitializePlayerLanbetec();

			// Soldiers face Lanbetec and show an alert so the reveal reads on screen.
			for (int i = 0; i < enemyCodeSoldiers.Length; i++)
			{
				var enemy = enemyCodeSoldiers[i];
				enemy.SetLookRotation(playerLanbetec.transform.position, enemy.transform, true);
				enemy.ToggleAlertIcon(true);
			}

			// Each ally's direction is the raw vector from its own position to Lanbetec's, height
			// difference included, passed as is to LookAtDirection.
			var directionToLanbetec = playerLanbetec.transform.position - playerSpawner_Bakar.playerEntity.transform.position;
			playerSpawner_Bakar.playerEntity.characterController.LookAtDirection(directionToLanbetec);
			directionToLanbetec = playerLanbetec.transform.position - playerSpawner_Alicia.playerEntity.transform.position;
			playerSpawner_Alicia.playerEntity.characterController.LookAtDirection(directionToLanbetec);
			GameEventUtil.DisplayExclamationIcon(playerSpawner_Bakar.playerEntity);
			GameEventUtil.DisplayExclamationIcon(playerSpawner_Alicia.playerEntity);

			yield return new WaitForSeconds(1.5f);
			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_LanbetecDebut"));

			// PlayEvent is not yielded, so this coroutine ends right after calling it.
			event_LanbetecShowtime.PlayEvent();
		}

		/// <summary>
		/// The dash suit and lollipop gadgets are temporarily unlocked, then equipped at indexes 2
		/// and 1 at a fixed level 3 with saved stats ignored. His loadout therefore does not follow
		/// the player's saved upgrades.
		/// </summary>
		private void InitializePlayerLanbetec ()
		{
			GadgetMenuController.AddTemporaryUnlockedGadget(GadgetId.DashSuit);
			GadgetMenuController.AddTemporaryUnlockedGadget(GadgetId.Lollipop);

			var playerActionController = playerLanbetec.playerActionController;

			playerActionController.EquipGadget(GadgetId.DashSuit, 2);
			var gadget = playerActionController.GetEquippedGadget(2);
			// Both fields are set before Initialize is called, so initialization sees level 3
			// rather than saved stats.
			gadget.shouldApplySavedStats = false;
			gadget.level = 3;
			gadget.Initialize(playerLanbetec.gameObject);

			playerActionController.EquipGadget(GadgetId.Lollipop, 1);
			gadget = playerActionController.GetEquippedGadget(1);
			gadget.shouldApplySavedStats = false;
			gadget.level = 3;
			gadget.Initialize(playerLanbetec.gameObject);
		}
	}
}
