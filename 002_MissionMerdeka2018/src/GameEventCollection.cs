/*
 * Scripted level events, each a GameEventObject whose Play coroutine runs one cutscene: it locks
 * input, moves the camera or NPCs, waits on tweens, distance checks or reachedTarget flags, shows
 * dialog, and then either wins the level or hands control back. The events rely on shared
 * singletons (GameManager, MainCameraController, PlayerCharactersManager) and on GameEventUtil for
 * UI, controllability and dialog. The order of calls matters. Each event disables the control UI
 * and player input before anything moves. It re-enables them only after the last dialog, unless it
 * ends with WinGame. Camera moves use DOTween sequences whose position and rotation tweens are
 * inserted at time 0 so they run together.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// Title: A Detour
public class Event_World_2_Level_14_TeleporterBarrierDeactivated : GameEventObject
{
    /// <summary>
    /// Hidden with SetActive(false) midway through the cutscene, between the two one-second
    /// realtime pauses.
    /// </summary>
    public GameObject barrier;
    /// <summary>
    /// Position and euler angles the camera tweens to; the camera's own pose before the move is
    /// saved and restored afterwards.
    /// </summary>
    public Transform teleporterFocusPoint;
    /// <summary>
    /// Length in seconds of the move toward the focus point; the return move is fixed at 1 second.
    /// </summary>
    public float teleporterFocusDuration = 3;

    public override IEnumerator Play()
    {
        // Input UI goes off before the pause, and is turned back on only after ResumeGame at the
        // end, so the player never gets controls while the camera is away.
        GameEventUtil.ToggleControlUI(false);
        Singleton<GameManager>.instance.PauseGame();

        // Camera pose and follow target are captured before any tween so the final sequence can
        // return to exactly this state.
        Transform mainCameraTransform = Singleton<MainCameraController>.instance.transform;
        Transform previousCameraTarget = Singleton<MainCameraController>.instance.target;
        Vector3 previousCameraPosition = mainCameraTransform.position;
        Quaternion previousCameraRotation = mainCameraTransform.rotation;

        var sequence = DOTween.Sequence();
        // The true flag makes DOTween ignore Time.timeScale, matching the WaitForSecondsRealtime
        // waits below, so the camera move does not depend on the game's time scale while paused.
        sequence.SetUpdate(UpdateType.Late, true);

        // Move and rotate both start at offset 0, so they run side by side; with the default
        // duration of 3 the sequence lasts 3 seconds.
        var tween = mainCameraTransform.DOMove(teleporterFocusPoint.position, teleporterFocusDuration);
        sequence.Insert(0f, tween);
        tween = mainCameraTransform.DORotate(teleporterFocusPoint.eulerAngles, teleporterFocusDuration);
        sequence.Insert(0f, tween);
        sequence.Play();
        // WaitForCompletion suspends the coroutine until the sequence finishes, so the barrier is
        // not hidden before the camera is looking at it.
        yield return sequence.WaitForCompletion();
        yield return new WaitForSecondsRealtime(1);

        barrier.SetActive(false);
        yield return new WaitForSecondsRealtime(1);

        // A new sequence is built for the return trip, because the first one has already
        // completed.
        sequence = DOTween.Sequence();
        sequence.SetUpdate(UpdateType.Late, true);
        tween = mainCameraTransform.DOMove(previousCameraPosition, 1f);
        sequence.Insert(0f, tween);
        tween = mainCameraTransform.DORotate(previousCameraRotation.eulerAngles, 1f);
        sequence.Insert(0f, tween);
        sequence.Play();
        yield return sequence.WaitForCompletion();

        // The saved target is reassigned only after the camera transform is back at its saved
        // pose, then the game resumes and the controls return.
        Singleton<MainCameraController>.instance.target = previousCameraTarget;
        Singleton<GameManager>.instance.ResumeGame();
        GameEventUtil.ToggleControlUI(true);
    }
}

// 2 - Teleporter instructions
public class Event_World_2_Level_14_TeleporterExplanation : GameEventObject
{
    /// <summary>
    /// Dialog key passed to GameEventUtil.ShowDialog while the camera rests on the teleporter.
    /// </summary>
    private const string DialogPart_1 = "Dialog_World_2_Level_14_afterRevealExit";

    public Transform teleporterFocusPoint;
    public float teleporterFocusDuration = 3;

    /// <summary>
    /// Follows the same pause, focus, return and resume pattern as the barrier event, with a dialog
    /// shown at the focus point instead of the barrier being hidden.
    /// </summary>
    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        Singleton<GameManager>.instance.PauseGame();

        Transform mainCameraTransform = Singleton<MainCameraController>.instance.transform;
        Transform previousCameraTarget = Singleton<MainCameraController>.instance.target;
        Vector3 previousCameraPosition = mainCameraTransform.position;
        Quaternion previousCameraRotation = mainCameraTransform.rotation;

        var sequence = DOTween.Sequence();
        sequence.SetUpdate(UpdateType.Late, true);

        var tween = mainCameraTransform.DOMove(teleporterFocusPoint.position, teleporterFocusDuration);
        sequence.Insert(0f, tween);
        tween = mainCameraTransform.DORotate(teleporterFocusPoint.eulerAngles, teleporterFocusDuration);
        sequence.Insert(0f, tween);
        sequence.Play();
        yield return sequence.WaitForCompletion();
        // The return move starts only when the dialog coroutine ends, because the coroutine waits
        // on it with StartCoroutine.
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        sequence = DOTween.Sequence();
        sequence.SetUpdate(UpdateType.Late, true);
        tween = mainCameraTransform.DOMove(previousCameraPosition, 1f);
        sequence.Insert(0f, tween);
        tween = mainCameraTransform.DORotate(previousCameraRotation.eulerAngles, 1f);
        sequence.Insert(0f, tween);
        sequence.Play();
        yield return sequence.WaitForCompletion();

        Singleton<MainCameraController>.instance.target = previousCameraTarget;
        Singleton<GameManager>.instance.ResumeGame();
        GameEventUtil.ToggleControlUI(true);
    }
}

// Title: Oh No, Not You Again!
public class Event_World_2_Level_15_UnexpectedEncounter : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_15_endMeetUp";

    /// <summary>
    /// Seek NPC that walks to comotDestination; the loop below polls its agent's position to detect
    /// arrival.
    /// </summary>
    public NPCPlayerBehaviour_Seek npc_Comot;
    public Transform comotDestination;

    public EnemyCodeAssaultWalker robot;
    public AnimationCurve robotMovementTweenCurve;
    public Transform robotDestination;

    /// <summary>
    /// Filled from the selected player when Play starts, and then used for infinite HP and the
    /// exclamation icon.
    /// </summary>
    private PlayerEntity playerComot;

    /// <summary>
    /// Arrival radius in horizontal units; it is squared before comparing, so 2 means within 2
    /// units, checked against 4.
    /// </summary>
    public float comotReachedDestinationDistance = 2f;
    public float comotShockedDelay = 0.7f;
    /// <summary>
    /// Duration of the robot's move, eased by robotMovementTweenCurve.
    /// </summary>
    public float robotReachDestinationDuration = 1f;

    public override IEnumerator Play()
    {
        // Setup
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // The selected player is made invulnerable so nothing can kill it while input is locked.
        playerComot = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        playerComot.infiniteHp = true;

        npc_Comot.target = comotDestination;
        npc_Comot.Activate();

        while (true)
        {
            // y is zeroed so height differences don't count toward arrival. Example: an offset of
            // (1, 5, 1) has a flat squared length of 2, which is under 4, so the NPC has arrived.
            var directionToTarget = npc_Comot.target.position - npc_Comot.agent.transform.position;
            directionToTarget.y = 0;

            if (directionToTarget.sqrMagnitude < Mathf.Pow(comotReachedDestinationDistance, 2))
            {
                break;
            }

            // Checks once per frame; the loop has no timeout, so the event waits here until the
            // NPC gets close enough.
            yield return null;
        }

        // Robot
        robot.gameObject.SetActive(true);
        robot.animationController.ToggleActivactionState(true);
        robot.ToggleThrusters(true);
        robot.ToggleGroundSparks(true);

        // DOTween plays the tween straight away, so the robot is already moving during the shock
        // delay below.
        var tween = robot.transform.DOMove(robotDestination.position, robotReachDestinationDuration).SetEase(robotMovementTweenCurve);

        // Comot shocked
        yield return new WaitForSeconds(comotShockedDelay);

        GameEventUtil.DisplayExclamationIcon(playerComot);

        yield return tween.WaitForCompletion();

        // The camera switches to the robot only once its move tween has completed.
        Singleton<MainCameraController>.instance.SetTarget(robot.transform);

        // Setup
        yield return new WaitForSeconds(2f);
        // Thrusters and sparks stay on through the 2-second hold, then turn off before the dialog.
        robot.ToggleThrusters(false);
        robot.ToggleGroundSparks(false);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Win level
        Singleton<GameManager>.instance.WinGame(true);
    }
}

// Title: Reunion
public class Event_World_2_Level_16_BakarRescued : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_16_meetBakar";

    /// <summary>
    /// Camera subject for the cutscene; it is only read, never moved.
    /// </summary>
    public Transform npc_Bakar;

    public override IEnumerator Play()
    {
        // Lock control
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // NPC cutscene
        Singleton<MainCameraController>.instance.SetTarget(npc_Bakar.transform);

        // Realtime wait, so it is not affected by Time.timeScale.
        yield return new WaitForSecondsRealtime(2f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Win level
        Singleton<GameManager>.instance.WinGame(true);
    }
}

// Title: Bridge of Chaos
public class Event_World_2_Level_16_FightOnTheBridge : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_16_meetBusterDroid";

    /// <summary>
    /// Activated here with its component disabled during the intro, and enabled again when the
    /// fight starts.
    /// </summary>
    public GenericEnemy enemyGuard;
    public Door bridgeDoor1;
    public Door bridgeDoor2;

    public override IEnumerator Play()
    {
        // Pause gameplay
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // Close doors
        bridgeDoor1.isOpened = false;
        bridgeDoor2.isOpened = false;

        // enemy Appear at center (Enemy cutscene)
        enemyGuard.gameObject.SetActive(true);
        // Disabling the component stops Unity from calling its update callbacks, so the enemy
        // stays idle while the camera shows it.
        enemyGuard.enabled = false;

        Singleton<MainCameraController>.instance.SetTarget(enemyGuard.transform);
        yield return new WaitForSecondsRealtime(5f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Switch control to player and set target lock on enemy
        enemyGuard.enabled = true;
        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);
        Singleton<MainCameraController>.instance.AddLockedOnTarget(enemyGuard.transform, enemyGuard.gameObject);

        //Unpause game and start battle
        GameEventUtil.ToggleControlUI(true);
        // This event does not win the level: it ends by returning control for the battle.
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        // The stats panel of every player other than the selected one is hidden, so only the
        // fighting character's stats stay on screen.
        for (int i = 0; i < Singleton<PlayerCharactersManager>.instance.players.Count; i++)
        {
            var player = Singleton<PlayerCharactersManager>.instance.players[i];

            if (player != Singleton<PlayerCharactersManager>.instance.selectedPlayer)
            {
                Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(player, false);
            }
        }
    }
}

// Title: Might Have Been Better If We Didn't Do This
public class Event_World_2_Level_17_PrisonBreak : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_17_afterGateOpen";

    public Door[] doors;
    public CameraShakeBehaviour screenShaker;

    /// <summary>
    /// Delay in scaled seconds between the event starting and the input lock, so the player keeps
    /// control for this long.
    /// </summary>
    public float initialDelay = 3f;
    /// <summary>
    /// Written to both defaultDistance and distance so the new camera distance takes effect now and
    /// stays as the default afterwards.
    /// </summary>
    public float cameraDistance = -25;

    public override IEnumerator Play()
    {
        yield return new WaitForSeconds(initialDelay);

        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        screenShaker.Shake();
        GameEventUtil.DisplayExclamationIcon(Singleton<PlayerCharactersManager>.instance.selectedPlayer);
        yield return new WaitForSeconds(2f);

        // Every door in the array is opened at once, after the shake and the two-second pause.
        for (int i = 0; i < doors.Length; i++)
        {
            doors[i].isOpened = true;
        }

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        Singleton<MainCameraController>.instance.defaultDistance = cameraDistance;
        Singleton<MainCameraController>.instance.distance = cameraDistance;

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}

// Title: All Together Again
public class Event_World_2_Level_19_AgentsReunion : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_19_endMeet_part1";
    private const string DialogPart_2 = "Dialog_World_2_Level_19_endMeet_part2";

    /// <summary>
    /// Spots where the three agents are teleported, both position and rotation, while the first
    /// dialog is running.
    /// </summary>
    public Transform standbyPoint_Alicia;
    public Transform standbyPoint_Bakar;
    public Transform standbyPoint_Comot;

    /// <summary>
    /// Ali's PlayerEntity and its seek NPC are activated together; the arrival check measures from
    /// playerAli's transform to aliNPC.target.
    /// </summary>
    public PlayerEntity playerAli;
    public NPCPlayerBehaviour_Seek aliNPC;
    public Transform aliDestination;
    /// <summary>
    /// Arrival radius in flat units; the code compares squared lengths, so 3 becomes 9.
    /// </summary>
    public float aliReachedDestinationDistance = 3f;

    public override IEnumerator Play()
    {
        // Setup
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // The three player entities are looked up by CharacterId and all given infinite HP for the
        // rest of the cutscene.
        PlayerEntity entity_Alicia = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Alicia);
        PlayerEntity entity_Bakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);
        PlayerEntity entity_Comot = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot);

        entity_Alicia.infiniteHp = true;
        entity_Bakar.infiniteHp = true;
        entity_Comot.infiniteHp = true;

        GameEventUtil.DisplayExclamationIcon(Singleton<PlayerCharactersManager>.instance.selectedPlayer);
        yield return new WaitForSeconds(1f);

        // Ali arrives
        playerAli.gameObject.SetActive(true);
        aliNPC.gameObject.SetActive(true);
        
        aliNPC.target = aliDestination;
        Singleton<MainCameraController>.instance.SetTarget(playerAli.transform);
        yield return new WaitForSeconds(1f);
        // Not yielded, so dialog part 1 plays while the agents are moved and Ali walks to the
        // destination.
        StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Alicia, Bakar, and Comot rejoin
        entity_Alicia.transform.position = standbyPoint_Alicia.position;
        entity_Alicia.transform.rotation = standbyPoint_Alicia.rotation;

        entity_Bakar.transform.position = standbyPoint_Bakar.position;
        entity_Bakar.transform.rotation = standbyPoint_Bakar.rotation;

        entity_Comot.transform.position = standbyPoint_Comot.position;
        entity_Comot.transform.rotation = standbyPoint_Comot.rotation;

        // Wait until Ali reach destionation
        while (true)
        {
            // y is zeroed so only horizontal distance counts; the loop checks once per frame with
            // no timeout.
            var directionToTarget = aliNPC.target.position - playerAli.transform.position;
            directionToTarget.y = 0;

            if (directionToTarget.sqrMagnitude < Mathf.Pow(aliReachedDestinationDistance, 2))
            {
                break;
            }

            yield return null;
        }

        // Part 1 may still be open when Ali arrives, so the event waits for the dialog panel to
        // close before showing part 2.
        yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // Win level
        Singleton<GameManager>.instance.WinGame(true);
    }
}

// Title: A Journey Just Begun
public class Event_World_2_Level_20_AgentsDepature : GameEventObject
{
    private const string DialogPart_1 = "Dialog_Test";
    private const string DialogPart_2 = "Dialog_Test";
    private const string DialogPart_3 = "Dialog_Test";

    /// <summary>
    /// The four seek NPCs walk to their destination, ride their platforms and, for Ali and Alicia,
    /// go on to their nextDestination points.
    /// </summary>
    public NPCPlayerBehaviour_Seek npc_Alicia;
    public NPCPlayerBehaviour_Seek npc_Ali;

    public NPCPlayerBehaviour_Seek npc_Bakar;
    public NPCPlayerBehaviour_Seek npc_Comot;

    public Transform destination_Alicia;
    public Transform destination_Ali;

    public Transform destination_Bakar;
    public Transform destination_Comot;

    public Transform nextDestination_Alicia;
    public Transform nextDestination_Ali;

    public Transform nextDestination_Bakar;
    public Transform nextDestination_Comot;

    /// <summary>
    /// Ali and Alicia share one platform; Bakar and Comot each have their own.
    /// </summary>
    public MovingPlatform platform_AliAndAlicia;
    public MovingPlatform platform_Bakar;
    public MovingPlatform platform_Comot;

    /// <summary>
    /// Filled at the start of Play from PlayerCharactersManager: Alicia becomes the camera target,
    /// and Bakar and Comot are teleported at the end.
    /// </summary>
    private PlayerEntity entity_Alicia;
    private PlayerEntity entity_Bakar;
    private PlayerEntity entity_Comot;

    public override IEnumerator Play()
    {
        // Start conversation
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        entity_Alicia = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Alicia);
        entity_Bakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);
        entity_Comot = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot);

        // Shortly wait
        yield return new WaitForSeconds(0.5f);

        // Activate NPC movements
        npc_Alicia.Activate();
        npc_Alicia.target = destination_Alicia;

        npc_Ali.Activate();
        npc_Ali.target = destination_Ali;

        npc_Bakar.Activate();
        npc_Bakar.target = destination_Bakar;

        npc_Comot.Activate();
        npc_Comot.target = destination_Comot;

        Singleton<MainCameraController>.instance.SetTarget(entity_Alicia.transform);

        // Activate platform when Alicia and Ali reach destination
        StartCoroutine(EnableMovingPlatformOnPlayerReached(platform_AliAndAlicia, npc_Ali, npc_Alicia));
        StartCoroutine(EnableMovingPlatformOnPlayerReached(platform_Bakar, npc_Bakar));
        StartCoroutine(EnableMovingPlatformOnPlayerReached(platform_Comot, npc_Comot));

        // Wait a bit
        yield return new WaitForSeconds(2f);

        // Shortly wait
        yield return new WaitForSeconds(0.5f);

        // Wait for platform to reach Ali and Alicia destination
        while (true)
        {
            // The loop leaves only when the mover reports the end of its path and the platform
            // reports reaching its waypoint, checking once per frame.
            var movingPlatformWaypointMover = platform_AliAndAlicia.waypointMover;

            if (movingPlatformWaypointMover.reachedEnd && platform_AliAndAlicia.reachedWaypoint)
            {
                break;
            }

            yield return null;
        }
        
        // Allow Ali and Alicia to move again
        npc_Alicia.target = nextDestination_Alicia;
        npc_Ali.target = nextDestination_Ali;

        // The NPCs get one frame to act on the new targets before the reachedTarget flags, still
        // true from the first destinations, are polled.
        yield return null;

        // Wait until both of them reaches target destination
        while (true)
        {
            if (npc_Ali.reachedTarget && npc_Alicia.reachedTarget)
            {
                break;
            }

            yield return null;
        }

        // Shortly wait
        yield return new WaitForSeconds(0.5f);

        // Instant move all remaining AI
        entity_Bakar.transform.position = nextDestination_Bakar.position;
        entity_Comot.transform.position = nextDestination_Comot.position;

        npc_Ali.Deactivate();
        npc_Alicia.Deactivate();

        // Switch player control to Alicia
        Singleton<PlayerCharactersManager>.instance.SwitchPlayer(CharacterId.Alicia);
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }

    /// <summary>
    /// Polls once per frame until every listed NPC has reachedTarget set; an empty list counts as
    /// all reached and frees the platform at once. It then clears each NPC's target before allowing
    /// the platform to move.
    /// </summary>
    private IEnumerator EnableMovingPlatformOnPlayerReached(MovingPlatform movingPlatform, params NPCPlayerBehaviour_Seek[] players)
    {
        while (true)
        {
            var allPlayersReached = true;

            for (int i = 0; i < players.Length; i++)
            {
                if (!players[i].reachedTarget)
                {
                    allPlayersReached = false;
                    break;
                }
            }

            if (allPlayersReached)
            {
                break;
            }

            yield return null;
        }

        for (int i = 0; i < players.Length; i++)
        {
            // The targets are cleared before the platform moves, so the NPCs stop seeking their
            // fixed spot while being carried away.
            players[i].target = null;
        }

        movingPlatform.ToggleCanMove(true);
    }
}

// Title: Agents Vs Stealth Bots
public class Event_World_2_Level_20_EnterBlueprintRoom : GameEventObject
{
    private const string DialogPart_1 = "Dialog_Test";
    private const string DialogPart_2 = "Dialog_World_2_Level_20_foundMainRoom";

    /// <summary>
    /// Only each spawner's playerEntity is used: the four entities are moved to the standby points
    /// before the walk.
    /// </summary>
    public PlayerSpawner spawner_Ali;
    public PlayerSpawner spawner_Alicia;
    public PlayerSpawner spawner_Bakar;
    public PlayerSpawner spawner_Comot;

    public NPCPlayerBehaviour_Seek npc_Alicia;
    public NPCPlayerBehaviour_Seek npc_Ali;
    public NPCPlayerBehaviour_Seek npc_Bakar;
    public NPCPlayerBehaviour_Seek npc_Comot;

    public Transform standby_Alicia;
    public Transform standby_Ali;
    public Transform standby_Bakar;
    public Transform standby_Comot;

    public Transform crossroad_Destination_Alicia;
    public Transform crossroad_Destination_Ali;
    public Transform crossroad_Destination_Bakar;
    public Transform crossroad_Destination_Comot;

    public Transform room_Destination_Alicia;
    public Transform room_Destination_Ali;
    public Transform room_Destination_Bakar;
    public Transform room_Destination_Comot;

    public Door guardDoor;
    public Transform crossroadFocusPoint;
    public Transform blueprintHologramFocusPoint;
    public float blueprintHologramFocusDuration = 3;

    public override IEnumerator Play()
    {
        // Setup
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        // Guard leave
        Singleton<MainCameraController>.instance.SetTarget(null);
        yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(guardDoor.transform.position, 0.5f, true));

        guardDoor.isOpened = true;
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(crossroadFocusPoint.position, 0.5f, true));

        // Respawn all players
        spawner_Ali.playerEntity.transform.position = standby_Ali.position;
        spawner_Alicia.playerEntity.transform.position = standby_Alicia.position;
        spawner_Bakar.playerEntity.transform.position = standby_Bakar.position;
        spawner_Comot.playerEntity.transform.position = standby_Comot.position;

        // Crossroad
        npc_Alicia.Activate();
        npc_Alicia.target = crossroad_Destination_Alicia;

        npc_Ali.Activate();
        npc_Ali.target = crossroad_Destination_Ali;

        npc_Bakar.Activate();
        npc_Bakar.target = crossroad_Destination_Bakar;

        npc_Comot.Activate();
        npc_Comot.target = crossroad_Destination_Comot;

        // The target is cleared again so the camera stays put while the NPCs walk to the
        // crossroad.
        Singleton<MainCameraController>.instance.SetTarget(null);
        yield return new WaitForSeconds(0.5f);

        // Wait until everyone reached crossroad
        while (true)
        {
            // All four flags must be true at once; the check runs once per frame with no timeout.
            if (npc_Alicia.reachedTarget && npc_Ali.reachedTarget && npc_Bakar.reachedTarget && npc_Comot.reachedTarget)
            {
                break;
            }

            yield return null;
        }

        // Focus on blueprint hologram
        var sequence = DOTween.Sequence();

        var tween = Singleton<MainCameraController>.instance.transform.DOMove(blueprintHologramFocusPoint.position, blueprintHologramFocusDuration);
        sequence.Insert(0f, tween);
        tween = Singleton<MainCameraController>.instance.transform.DORotate(blueprintHologramFocusPoint.eulerAngles, blueprintHologramFocusDuration);
        sequence.Insert(0f, tween);

        // Alicia and Ali moving, Bakar and Comot following later
        npc_Alicia.target = room_Destination_Alicia;
        npc_Ali.target = room_Destination_Ali;

        yield return new WaitForSeconds(1f);

        npc_Bakar.target = room_Destination_Bakar;
        npc_Comot.target = room_Destination_Comot;

        yield return new WaitForSeconds(1f);

        // Wait until everyone reached center of the room
        while (true)
        {
            if (npc_Alicia.reachedTarget && npc_Ali.reachedTarget && npc_Bakar.reachedTarget && npc_Comot.reachedTarget)
            {
                break;
            }

            yield return null;
        }

        // The found-room dialog runs only after all four NPCs have reached their room targets, and
        // the level is won when it closes.
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // Win level
        Singleton<GameManager>.instance.WinGame(true);
    }
}

// 21: The End's the Beginning
public class Event_World_2_Level_21_Reactor01Shutdown : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_21_turnoff";

    public override IEnumerator Play()
    {
        // Start conversation
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
        // The player gets infinite HP before the dialog, and the level is won right after it, with
        // no hand-back of controls.
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        Singleton<GameManager>.instance.WinGame(true);
    }
}

// Title: Taking the Elevator
public class Event_World_2_Level_22_ElevatorArena : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_22_enterlift";
    private const string DialogPart_2 = "Dialog_World_2_Level_22_exitlift";

    public MovingPlatform elevator;
    /// <summary>
    /// Indexed by the elevator's waypoint index minus one; missing or null entries are skipped.
    /// </summary>
    public EnemyWavesSpawner[] enemyWavesSpawners;
    public GameObject elevatorWalls;
    public Door elevatorEntrance;
    public CameraShakeBehaviour cameraShaker;
    public BackgroundMusicController backgroundMusicController;
    public AudioClip dangerMusic;

    /// <summary>
    /// The music clip in place when the event starts, kept so it can be put back once the elevator
    /// reaches the end.
    /// </summary>
    private AudioClip defaultMusic;

    public override IEnumerator Play()
    {
        // Disable controls
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // Shake screen
        cameraShaker.Shake();
        yield return new WaitForSeconds(1f);

        // Block elevator
        elevatorWalls.SetActive(true);
        elevatorEntrance.isOpened = false;
        // The clip is both assigned to the controller and crossfaded over 1 second, and the old
        // clip is kept for the restore at the end.
        defaultMusic = backgroundMusicController.musicClip;
        backgroundMusicController.musicClip = dangerMusic;
        AudioManager.CrossFadeMusic(dangerMusic, 1f);

        // Start conversation
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Enable elevator
        elevator.canMove = true;
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        // Wait for elevator to reach waypoints
        var currentWaypointIndex = 1;

        while (true)
        {
            // Handles the newest index only. If the index jumps from 1 to 3 between frames, just
            // one stop runs, using spawner [2].
            if (elevator.waypointMover.currentWaypointIndex > currentWaypointIndex)
            {
                currentWaypointIndex = elevator.waypointMover.currentWaypointIndex;
                // The elevator halts for the shake, the fight and the pauses, and resumes only
                // when they are done.
                elevator.canMove = false;

                // Shake screen
                cameraShaker.Shake();
                yield return new WaitForSeconds(1f);

                // Spawn enemy squad
                var enemyWavesSpawnerIndex = currentWaypointIndex - 1;

                if (enemyWavesSpawnerIndex >= 0 && enemyWavesSpawnerIndex < enemyWavesSpawners.Length)
                {
                    var enemyWavesSpawner = enemyWavesSpawners[enemyWavesSpawnerIndex];

                    if (enemyWavesSpawner != null)
                    {
                        var spawnerPosition = enemyWavesSpawner.transform.position;
                        // The spawner is moved to the elevator's current height, keeping its x and
                        // z, before it is triggered.
                        spawnerPosition.y = elevator.transform.position.y;
                        enemyWavesSpawner.transform.position = spawnerPosition;

                        enemyWavesSpawner.Trigger();

                        // Polls once per frame until the spawner reports all its waves cleared;
                        // there is no timeout.
                        while (!enemyWavesSpawner.isAllWavesCleared)
                        {
                            yield return null;
                        }
                    }
                }

                yield return new WaitForSeconds(1f);
                cameraShaker.Shake();
                yield return new WaitForSeconds(1f);

                elevator.canMove = true;
                yield return new WaitForSeconds(1f);
            }

            // Checked in the same frame as a stop, so arriving at the end right after a fight goes
            // straight to unblocking.
            if (elevator.waypointMover.reachedEnd)
            {
                cameraShaker.Shake();
                yield return new WaitForSeconds(1f);

                // Unblock elevator
                elevatorWalls.SetActive(false);
                elevatorEntrance.isOpened = true;
                break;
            }

            yield return null;
        }

        // End dialog
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // The saved clip is restored before the exit dialog, mirroring the swap to danger music at
        // the start.
        backgroundMusicController.musicClip = defaultMusic;
        AudioManager.CrossFadeMusic(defaultMusic, 1f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // Resume control
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}

// 23: The End's the End
public class Event_World_2_Level_22_Reactor02Shutdown : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_22_turnoff";

    public override IEnumerator Play()
    {
        // Start conversation
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
        // Same flow as the first reactor event: invulnerable player, a 1-second scaled wait, the
        // dialog, then a win.
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        Singleton<GameManager>.instance.WinGame(true);
    }
}
