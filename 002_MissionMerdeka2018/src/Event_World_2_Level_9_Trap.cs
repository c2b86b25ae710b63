/*
 * Level 9 ambush. It waits until the energy bridge is activated, then shows the bridge and a
 * dialog and sends the three companions as NPCs toward a trap point in a follow chain. When Ali
 * arrives, danger music starts, the camera turns to the Trez object and Comot is hidden. The
 * ambush spawner fires between two dialogs, and the level is won a second later.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_9_Trap : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_9_3Button";
    private const string DialogPart_2 = "Dialog_World_2_Level_9_ambushed_part1";
    private const string DialogPart_3 = "Dialog_World_2_Level_9_ambushed_part2";

    private const string DialogPart_4 = "Dialog_Test";


    public EnergyBridge energyBridge;
    public Transform energyBridgeFocusPoint;
	public NPCPlayerBehaviour_Seek npc_Ali;
	public NPCPlayerBehaviour_Seek npc_Bakar;
	public NPCPlayerBehaviour_Seek npc_Comot;
	public Transform trapDestination;
	public GameObject npc_Trez;
    public EnemyWavesSpawner enemyAmbushSpawner;
    public Transform comotEscapeDestination;

    public BackgroundMusicController backgroundMusicController;
    public AudioClip dangerMusic;


    /// <summary>
    /// Looked up from the characters manager when the event runs, not assigned in the inspector.
    /// </summary>
    private PlayerEntity entity_Ali;
    private PlayerEntity entity_Bakar;
    private PlayerEntity entity_Comot;


    public override IEnumerator Play ()
    {
        // Polled each frame, so the event can be started before the bridge is on and simply waits.
        while (!energyBridge.isActivated)
            yield return null;


        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        entity_Ali = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Ali);
        entity_Bakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);
        entity_Comot = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot);

        npc_Trez.SetActive(true);

        Singleton<MainCameraController>.instance.SetTarget(null);

        yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(energyBridgeFocusPoint.position, 1.5f));

        yield return new WaitForSeconds(1f);

        Singleton<MainCameraController>.instance.SetTarget(entity_Ali.transform);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));


        // Each NPC is activated before its target is set. Ali heads for trapDestination, Bakar
        // follows Ali and Comot follows Bakar, so the group moves as a chain behind Ali.
        npc_Ali.Activate();
        npc_Ali.target = trapDestination;

        npc_Bakar.Activate();
        npc_Bakar.target = entity_Ali.transform;

        npc_Comot.Activate();
        npc_Comot.target = entity_Bakar.transform;

        Singleton<MainCameraController>.instance.SetTarget(entity_Ali.transform);

        // Only Ali's arrival is checked; the others may still be on the way when the ambush
        // starts.
        while (!npc_Ali.reachedTarget)
            yield return null;


        backgroundMusicController.musicClip = dangerMusic;

        AudioManager.CrossFadeMusic(dangerMusic, 1f);


        GameEventUtil.DisplayExclamationIcon(entity_Ali);
        GameEventUtil.DisplayExclamationIcon(entity_Bakar);
        GameEventUtil.DisplayExclamationIcon(entity_Comot);

        Singleton<MainCameraController>.instance.SetTarget(null);
        yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(npc_Trez.transform.position, 1f));

        // Comot is hidden while the camera is away on Trez, before the ambush dialog, which is why
        // only Ali and Bakar get icons afterwards.
        entity_Comot.gameObject.SetActive(false);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        Singleton<MainCameraController>.instance.SetTarget(entity_Ali.transform);

        enemyAmbushSpawner.Trigger();

        GameEventUtil.DisplayExclamationIcon(entity_Ali);
        GameEventUtil.DisplayExclamationIcon(entity_Bakar);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_3));


        yield return new WaitForSeconds (1f);

        Singleton<GameManager>.instance.WinGame(true);
	}
}
