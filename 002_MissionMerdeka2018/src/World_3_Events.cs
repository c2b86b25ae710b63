/*
 * Scripted story events for the third world's levels, each a GameEventObject whose Play coroutine
 * runs one cutscene step by step. Most Play methods follow one pattern: hide the control UI and
 * freeze the selected player, wait, show dialogs and move the camera through GameEventUtil and
 * MainCameraController, then either hand control back or end the level with GameManager.WinGame or
 * GameOver. Some events chain to another by calling PlayEvent on a serialized GameEventObject, as
 * the level 22 encounter and the level 24 Dos appearance do. The level 10 explosion event is the
 * only one holding state across callbacks: a countdown timer and a destination trigger race to
 * start a single ending coroutine, and a game re-continue subscription resumes the timer.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Escape sequence: the camera shows an explosion, then the player must reach destinationTrigger
/// before a countdown of countdownDuration runs out. Reaching it leads to WinGame, and timing out
/// leads to GameOver, both through ProcessEnding.
/// </summary>
public class Event_World_3_Level_10_Explosion : GameEventObject
{
    const string DialogPart_1 = "Dialog_World_3_Level_10_Explosion";

    public Transform explosionFocusPoint;
    public GameObject explosion;
    public EntityTrigger destinationTrigger;
    public float explosionFocusDuration = 0.5f;
    public float countdownDuration = 10f;
    public float countdownTimerSpeed = 0.3f;
    public CameraShakeBehaviour endingCameraShaker;
    public float endingCameraZoomOutDistance = -35f;
    public ViewController endingScreenFadeView;
    public AudioClip dangerMusic;

    /// <summary>
    /// Assigned only in Play once the dialog has finished. Both ending handlers and ProcessEnding
    /// use it without a check; ResumeTimerWhenGameStarted is the only reader that tests it for
    /// null.
    /// </summary>
    LevelCountdownTimerController timer;

    public override void OnEventStarted()
    {
        base.OnEventStarted();

        // The subscription is made when the event starts, ahead of Play, so a re-continued game
        // can restart the countdown through OnGameReContinued.
        GameManager.instance.GameReContinuedEvent += OnGameReContinued;
    }

    public override IEnumerator Play()
    {
        // Input stays locked through the whole intro while the camera is away from the player;
        // both are restored as the last steps of Play.
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        // Change background music
        GameEventUtil.ChangeBackgroundMusic(dangerMusic);

        // The explosion is enabled only after the camera move has finished, so it appears while
        // the camera is on explosionFocusPoint.
        yield return StartCoroutine(GameEventUtil.CameraFocusAt(explosionFocusPoint, explosionFocusDuration));

        // Enable explosion effect
        explosion.SetActive(true);

        // The camera holds on the explosion for 3 s, then returns to the player and waits another
        // 1.5 s before the dialog starts.
        yield return new WaitForSeconds(3f);

        GameEventUtil.CameraTargetSelectedPlayer();

        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Initialize countdown timer
        timer = GameEventUtil.StartCountdownTimer(countdownDuration, OnTimerCountdownFinished, false);
        // The speed is set right after creation and before the destination trigger and controls
        // are enabled.
        timer.timer.speed = countdownTimerSpeed;

        // Initialize destination trigger event
        destinationTrigger.gameObject.SetActive(true);
        // The trigger object is activated only here, after the countdown exists, so it cannot
        // start an ending before timer is assigned.
        destinationTrigger.onTriggerEnter.AddListener(OnDestinationReached);

        // The warning overlay stays on until ProcessEnding turns it off under the fade.
        GameEventUtil.ToggleWarningOverlay(true);
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }

    /// <summary>
    /// Trigger callback. Any entity other than the selected player returns at once and leaves the
    /// listener in place, so only the player can finish the escape.
    /// </summary>
    void OnDestinationReached(Entity entity)
    {
        if (entity != PlayerCharactersManager.instance.selectedPlayer)
            return;

        // Both the listener and the countdown's handler are removed on the first player entry, so
        // neither a later trigger hit nor the countdown can start a second ending.
        destinationTrigger.onTriggerEnter.RemoveListener(OnDestinationReached);
        timer.CountdownFinishedEvent -= OnTimerCountdownFinished;

        // Passing true takes the win branch of ProcessEnding.
        StartCoroutine(ProcessEnding(true));
    }

    /// <summary>
    /// Countdown callback; it leads to the losing ending.
    /// </summary>
    void OnTimerCountdownFinished()
    {
        // Unsubscribing both first makes sure the ending starts only once, even if the player
        // reaches the destination during the fade.
        timer.CountdownFinishedEvent -= OnTimerCountdownFinished;
        destinationTrigger.onTriggerEnter.RemoveListener(OnDestinationReached);

        // Passing false makes ProcessEnding disable revival and call GameOver.
        StartCoroutine(ProcessEnding(false));
    }

    /// <summary>
    /// Shared ending for both outcomes: shake, zoom out, fade, clean up the overlay and timer, then
    /// win or lose. The overlay and timer are removed only after the fade view reports ready, so
    /// the cleanup happens while the screen is covered.
    /// </summary>
    IEnumerator ProcessEnding(bool success)
    {
        if (!success)
        {
            // Set before GameOver runs at the end of this coroutine; the success path leaves the
            // flag as it was.
            GameManager.instance.canReviveWhenGameOver = false;
        }

        // The player is made invulnerable for the rest of the ending, both on success and on
        // timeout.
        PlayerCharactersManager.instance.selectedPlayer.infiniteHp = true;

        endingCameraShaker.Shake();
        yield return new WaitForSeconds(0.5f);

        // The distance is assigned directly, with no tween, unlike the ChangeDistance calls in the
        // fight-start events.
        MainCameraController.instance.distance = endingCameraZoomOutDistance;
        endingScreenFadeView.Show();
        yield return StartCoroutine(endingScreenFadeView.WaitForReady());

        GameEventUtil.ToggleWarningOverlay(false);
        // The timer is disposed only once the fade has covered the screen, followed by a further
        // 0.5 s wait before the outcome is applied.
        timer.Dispose();

        yield return new WaitForSeconds(0.5f);

        if (success)
        {
            GameManager.instance.WinGame(true);
        }
        else
        {
            GameManager.instance.GameOver();
        }
    }

    /// <summary>
    /// Does not resume at once; it starts a coroutine that waits for the game state to reach
    /// Started first.
    /// </summary>
    void OnGameReContinued()
    {
        StartCoroutine(ResumeTimerWhenGameStarted());
    }

    IEnumerator ResumeTimerWhenGameStarted()
    {
        // Polls once per frame; if the state never becomes Started, this coroutine keeps waiting.
        while (GameManager.instance.gameState != GameState.Started)
        {
            yield return null;
        }

        // timer is null if the game is re-continued before Play has created the countdown, and
        // then nothing is resumed.
        if (timer != null)
        {
            timer.ResumeCountdown();
        }
    }
}

/// <summary>
/// Splits the party for a moment: the Alicia player is removed from PlayerCharactersManager, the
/// player gets 3.5 s of control, then Alicia is moved to moveAliciaHere, the door and gate open,
/// and she is added back after the last dialog.
/// </summary>
public class Event_World_3_Level_13_Trapped : GameEventObject
{
    const string DialogPart1 = "Dialog_World_3_Level_13_Trapped";
    const string DialogPart2 = "Dialog_World_3_Level_13_Trapped2";
    const string DialogPart3 = "Dialog_World_3_Level_13_Trapped3";

    public CameraShakeBehaviour cameraShake;
    public ElectricGate eGate;
    public Transform moveAliciaHere;
    public GenericDoor doorToOpen;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
        // The gate is closed at the start and opened again only after the 3.5 s window, together
        // with doorToOpen.
        eGate.isOpened = false;
        PlayerEntity playerAli = PlayerCharactersManager.instance.GetPlayer(CharacterId.Ali);
        PlayerEntity playerAlicia = PlayerCharactersManager.instance.GetPlayer(CharacterId.Alicia);

        yield return new WaitForSeconds(1.5f);

        // Ali is turned toward Alicia on the horizontal plane before the first dialog.
        playerAli.transform.LookAtPlanar(playerAlicia.transform.position);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart1));

        // The camera moves to Alicia and waits 0.5 s before the shake and the second dialog.
        MainCameraController.instance.SetTarget(playerAlicia.transform);
        yield return new WaitForSeconds(0.5f);
        cameraShake.Shake();
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart2));

        // Alicia stays out of PlayerCharactersManager for the free-movement window and the
        // reunion, and is added back only after the third dialog.
        PlayerCharactersManager.instance.RemovePlayer(playerAlicia);
        MainCameraController.instance.SetTarget(playerAli.transform);
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);

        // The player has 3.5 s of control before input is locked again for the reunion.
        yield return new WaitForSeconds(3.5f);

        // Alicia is repositioned while the camera is still on Ali; the camera cuts to her one
        // second later.
        playerAlicia.transform.position = moveAliciaHere.position;
        playerAlicia.transform.rotation = moveAliciaHere.rotation;
        doorToOpen.isOpened = true;
        eGate.isOpened = true;
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(1f);

        MainCameraController.instance.SetTarget(playerAlicia.transform);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart3));

        MainCameraController.instance.SetTarget(playerAli.transform);
        PlayerCharactersManager.instance.AddPlayer(playerAlicia);
        yield return new WaitForSeconds(0.5f);
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// Short camera look at steamLooker: a 1.5 s move, a 1 s hold, then back to the player, with input
/// locked the whole time.
/// </summary>
public class Event_World_3_Level_14_SteamOff : GameEventObject
{
    public Transform steamLooker;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.CameraFocusAt(steamLooker, 1.5f));

        yield return new WaitForSeconds(1f);

        GameEventUtil.CameraTargetSelectedPlayer();
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// Plays the ending dialog and then calls WinGame directly; control is not restored here.
/// </summary>
public class Event_World_3_Level_15_Ending : GameEventObject
{
    const string DialogEnding = "Dialog_World_3_Level_15_Ending";

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogEnding));

        GameManager.instance.WinGame(true);
    }
}

/// <summary>
/// Same as the level 15 ending, but the camera distance is set to endingCameraZoomOutDistance and
/// there is a 0.3 s wait before WinGame.
/// </summary>
public class Event_World_3_Level_18_Ending : GameEventObject
{
    const string DialogEnding = "Dialog_World_3_Level_18_Ending";

    public float endingCameraZoomOutDistance = -35f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogEnding));

        MainCameraController.instance.distance = endingCameraZoomOutDistance;

        yield return new WaitForSeconds(0.3f);

        GameManager.instance.WinGame(true);
    }
}

/// <summary>
/// Locks input and calls WinGame after a 0.1 s wait, with no dialog or camera work.
/// </summary>
public class Event_World_3_Level_20_Win : GameEventObject
{
    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.1f);

        GameManager.instance.WinGame(true);
    }
}

/// <summary>
/// Two dialogs around a 1 s camera move to poisonGasZone; afterwards the camera target and control
/// go back to the selected player.
/// </summary>
public class Event_World_3_Level_21_Poison1 : GameEventObject
{
    const string DialogPart1 = "Dialog_World_3_Level_21_Lanbetec";
    const string DialogPart2 = "Dialog_World_3_Level_21_Lanbetec1";

    public Transform poisonGasZone;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart1));
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(GameEventUtil.CameraFocusAt(poisonGasZone, 1f));
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart2));

        yield return new WaitForSeconds(1f);

        GameEventUtil.CameraTargetSelectedPlayer();
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// Copies a camera pose into cameraFixer, looks at the gas zone during the dialog, moves back to
/// the copied pose, then targets the player again and opens openDoor.
/// </summary>
public class Event_World_3_Level_21_Poison2 : GameEventObject
{
    const string DialogPart1 = "Dialog_World_3_Level_21_Lanbetec2";

    public Transform poisonGasZone;
    public Transform cameraFixer;
    public Transform mainCamera;

    public GenericDoor openDoor;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(1.2f);

        // The pose is copied after the 1.2 s wait and right before the camera moves, so the later
        // CameraFocusAt(cameraFixer) brings the view back to it.
        cameraFixer.position = mainCamera.transform.localPosition;
        cameraFixer.rotation = mainCamera.transform.localRotation;
        cameraFixer.localScale = mainCamera.transform.localScale;

        yield return StartCoroutine(GameEventUtil.CameraFocusAt(poisonGasZone, 1f));

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart1));

        yield return StartCoroutine(GameEventUtil.CameraFocusAt(cameraFixer, 1f));
        // The target switches back to the player only after the return move has completed.
        GameEventUtil.CameraTargetSelectedPlayer();

        yield return new WaitForSeconds(1f);

        // The door opens while input is still locked; control returns 0.5 s later.
        openDoor.isOpened = true;

        yield return new WaitForSeconds(0.5f);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// Walks three characters with seek behaviours to fixed points, waits until all of them arrive,
/// turns Trez and Dos around, removes Lanbetec and Dos during a transition, then hands over to
/// eventFightStarted.
/// </summary>
public class Event_World_3_Level_22_Encounter : GameEventObject
{
    const string DialogPart_1 = "Dialog_World_3_Level_22_Opening";
    const string DialogPart_2 = "Dialog_World_3_Level_22_Encounter";
    const string DialogPart_3 = "Dialog_World_3_Level_22_Trez_Faceoff";

    public NPCPlayerBehaviour_Seek npc_Alicia;
    public NPCPlayerBehaviour_Seek npc_Ali;
    public NPCPlayerBehaviour_Seek npc_Lanbetec;

    public Transform destination_Alicia;
    public Transform destination_Ali;
    public Transform destination_Lanbetec;

    public Transform entity_Trez;
    public Transform entity_Dos;

    public GameEventObject eventFightStarted;

    /// <summary>
    /// Looked up at the start of Play. The npc_ behaviours move the characters, while these
    /// references are used for the exclamation icons and for removing Lanbetec.
    /// </summary>
    PlayerEntity entity_Ali;
    PlayerEntity entity_Alicia;
    PlayerEntity entity_Lanbetec;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
        entity_Ali = PlayerCharactersManager.instance.GetPlayer(CharacterId.Ali);
        entity_Alicia = PlayerCharactersManager.instance.GetPlayer(CharacterId.Alicia);
        entity_Lanbetec = PlayerCharactersManager.instance.GetPlayer(CharacterId.Lanbetec);

        MainCameraController.instance.SetTarget(entity_Lanbetec.transform);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Each seek behaviour is activated and given its destination; Play then waits on their
        // reachedTarget flags.
        npc_Alicia.Activate();
        npc_Alicia.target = destination_Alicia;

        npc_Ali.Activate();
        npc_Ali.target = destination_Ali;

        npc_Lanbetec.Activate();
        npc_Lanbetec.target = destination_Lanbetec;

        // Polled once per frame. If any of the three never reaches its destination, the event
        // stops here with input still locked.
        while (!npc_Ali.reachedTarget || !npc_Alicia.reachedTarget || !npc_Lanbetec.reachedTarget)
        {
            // Wait until all players reaching the point
            yield return null;
        }

        GameEventUtil.DisplayExclamationIcon(entity_Ali);
        GameEventUtil.DisplayExclamationIcon(entity_Alicia);
        GameEventUtil.DisplayExclamationIcon(entity_Lanbetec);

        yield return new WaitForSeconds(0.5f);

        // A 180 degree yaw turns Trez and Dos to face the opposite way relative to their current
        // facing, before the encounter dialog.
        entity_Trez.transform.Rotate(0f, 180f, 0f);
        entity_Dos.transform.Rotate(0f, 180f, 0f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // These changes run inside the transition, so Dos and Lanbetec vanish while the screen is
        // covered.
        yield return StartCoroutine(CutsceneManager.instance.viewManager.ShowTransition(() => 
        {
            // Lanbetec's seek behaviour is stopped and the player is removed from
            // PlayerCharactersManager before its object is disabled.
            entity_Dos.gameObject.SetActive(false);
            npc_Lanbetec.Deactivate();
            PlayerCharactersManager.instance.RemovePlayer(entity_Lanbetec);
            entity_Lanbetec.gameObject.SetActive(false);
        }, false));

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_3));

        // The remaining seek behaviours stop before the fight event runs; this Play ends with
        // input still locked and leaves the rest to eventFightStarted.
        npc_Ali.Deactivate();
        npc_Alicia.Deactivate();

        eventFightStarted.PlayEvent();
    }
}

/// <summary>
/// Starts the Trez fight: warning view, battle music, barrier on, and the camera eased to
/// battleCameraDistance over 0.3 s with OutQuad. After 2 s it enables the boss, activates Alicia's
/// NPC behaviour and switches control to Ali.
/// </summary>
public class Event_World_3_Level_22_FightStarted : GameEventObject
{
    public NPCPlayerBehaviour npc_Alicia;
    public EnemyBoss_Trez entityTrez;
    public SwitchableObject stageBarrierSwitch;
    public ViewController bossWarningViewController;

    public AudioClip battleMusic;
    public float battleCameraDistance = -10f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        bossWarningViewController.Show();
        GameEventUtil.ChangeBackgroundMusic(battleMusic);
        stageBarrierSwitch.isOn = true;
        MainCameraController.instance.SetTarget(PlayerCharactersManager.instance.selectedPlayer.transform);
        MainCameraController.instance.ChangeDistance(battleCameraDistance, 0.3f, Ease.OutQuad);

        yield return new WaitForSeconds(2f);

        // The boss component is enabled only after the 2 s warning, so Trez stays inactive during
        // the intro.
        entityTrez.enabled = true;

        npc_Alicia.Activate();
        // After the switch, Alicia is driven by the NPC behaviour activated just above, and input
        // is restored for Ali.
        PlayerCharactersManager.instance.SwitchPlayer(CharacterId.Ali);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// After Trez is beaten: the NPC behaviour is stopped, every player is made invulnerable, the music
/// fades out, both characters face Trez for the dialog, and the level is won.
/// </summary>
public class Event_World_3_Level_22_TrezDefeated : GameEventObject
{
    const string DialogPart_1 = "Dialog_World_3_Level_22_Trez_Defeated";

    public Transform entity_Trez;
    public NPCPlayerBehaviour npc_Alicia;

    PlayerEntity entity_Ali;
    PlayerEntity entity_Alicia;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        npc_Alicia.Deactivate();

        // Every player the manager holds gets infiniteHp; the flag is not reset in this event.
        foreach(var player in PlayerCharactersManager.instance.players)
        {
            player.infiniteHp = true;
        }

        // A null clip fades the music to silence over 1 s.
        AudioManager.CrossFadeMusic(null, 1f);

        yield return new WaitForSeconds(2f);

        // The players are looked up after the 2 s wait, then both are turned on the horizontal
        // plane toward Trez.
        entity_Ali = PlayerCharactersManager.instance.GetPlayer(CharacterId.Ali);
        entity_Alicia = PlayerCharactersManager.instance.GetPlayer(CharacterId.Alicia);

        entity_Ali.transform.LookAtPlanar(entity_Trez.transform.position);
        entity_Alicia.transform.LookAtPlanar(entity_Trez.transform.position);

        MainCameraController.instance.SetTarget(entity_Ali.transform);
        // Lock-on targets are cleared right after the camera is set to follow Ali for the dialog.
        MainCameraController.instance.ClearAllLockedOnTargets();

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        yield return new WaitForSeconds(0.5f);

        GameManager.instance.WinGame(true);
    }
}

/// <summary>
/// After the dialog, enables deathRunTrigger and restores control, then 0.5 s later snaps
/// lockdownGate to the pose of gateDirection.
/// </summary>
public class Event_World_3_Level_23_Death_Run : GameEventObject
{
    const string DialogPart_1 = "Dialog_World_3_Level_23_Death_Run";

    public PlayerActionTrigger deathRunTrigger;
    public Transform lockdownGate;
    public Transform gateDirection;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        yield return new WaitForSeconds(0.5f);

        deathRunTrigger.gameObject.SetActive(true);
        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);

        yield return new WaitForSeconds(0.5f);

        // The gate pose is copied half a second after control returns, while the player can
        // already move.
        lockdownGate.transform.position = gateDirection.transform.position;
        lockdownGate.transform.rotation = gateDirection.transform.rotation;
    }
}

/// <summary>
/// Plays the intro cutscene, waits until it has completed, snaps the camera to cameraResetPoint,
/// then restores control after 0.5 s.
/// </summary>
public class Event_World_3_Level_24_Beginning : GameEventObject
{
    const string Cutscene_Intro = "Cutscene_Intro";

    public Transform cameraResetPoint;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        // null is passed as the second argument; completion is awaited through WaitForCompleted
        // instead.
        CutsceneManager.instance.Play(Cutscene_Intro, null);
        yield return StartCoroutine(CutsceneManager.instance.WaitForCompleted());

        // The camera transform is set directly after the cutscene, so gameplay resumes from the
        // view given by cameraResetPoint.
        MainCameraController.instance.transform.position = cameraResetPoint.position;
        MainCameraController.instance.transform.rotation = cameraResetPoint.rotation;

        yield return new WaitForSeconds(0.5f);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// Plays the Dos cutscene, then places Dos, the player and the camera at fixed points, focuses on
/// Dos for the dialog, and hands over to eventFightStarted.
/// </summary>
public class Event_World_3_Level_24_DosAppeared : GameEventObject
{
    const string Dialog_Part1 = "Dialog_World_3_Level_24_Final_Fight";
    const string Cutscene_DosAppeared = "Cutscene_DosAppeared";

    public Enemy_Dos_BossMode entityDos;
    public Transform playerStandbyPoint;
    public Transform cameraResetPoint;
    public Transform dosFocusPoint;
    /// <summary>
    /// No default value, so it holds whatever the scene sets, and 0 if nothing is set.
    /// </summary>
    public float dosFocusDuration;

    public GameEventObject eventFightStarted;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        CutsceneManager.instance.Play(Cutscene_DosAppeared, null);
        yield return StartCoroutine(CutsceneManager.instance.WaitForCompleted());

        // Dos is activated only after the cutscene has completed; the player and camera are then
        // moved to their standby and reset points.
        entityDos.gameObject.SetActive(true);

        var playerTransform = PlayerCharactersManager.instance.selectedPlayer.transform;
        playerTransform.position = playerStandbyPoint.position;
        playerTransform.rotation = playerStandbyPoint.rotation;

        MainCameraController.instance.transform.position = cameraResetPoint.position;
        MainCameraController.instance.transform.rotation = cameraResetPoint.rotation;

        yield return StartCoroutine(GameEventUtil.CameraFocusAt(dosFocusPoint, dosFocusDuration));

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_Part1));

        yield return new WaitForSeconds(0.5f);

        // Fight setup and restoring control are left to eventFightStarted; this Play ends with
        // input still locked.
        eventFightStarted.PlayEvent();
    }
}

/// <summary>
/// After Dos is beaten: the player becomes invulnerable and faces Dos, the music fades out, Dos is
/// hidden under a white fade, and a warning, a camera shake and the open barrier come before the
/// final dialog and WinGame.
/// </summary>
public class Event_World_3_Level_24_DosDefeated : GameEventObject
{
    const string DialogPart_1 = "Dialog_World_3_Level_24_Dos_Defeated1";
    const string DialogPart_2 = "Dialog_World_3_Level_24_Dos_Defeated2";

    public Enemy_Dos_BossMode entityDos;
    public SwitchableObject stageBarrierSwitch;
    public ViewController whiteFader;
    public GameObject cameraShaker;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        player.infiniteHp = true;
        // The player is turned toward Dos on the horizontal plane before the camera switches to
        // Dos.
        player.transform.LookAtPlanar(entityDos.transform.position);

        AudioManager.CrossFadeMusic(null, 1f);

        yield return new WaitForSeconds(2f);

        MainCameraController.instance.SetTarget(entityDos.transform);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        yield return new WaitForSeconds(0.5f);

        // Dos is disabled only once the white fade reports ready, so it disappears while the
        // screen is white; the fade then holds for 2 s and is closed and awaited.
        whiteFader.Show();
        yield return StartCoroutine(whiteFader.WaitForReady());

        entityDos.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        whiteFader.Close();
        yield return StartCoroutine(whiteFader.WaitForClosed());

        MainCameraController.instance.SetTarget(PlayerCharactersManager.instance.selectedPlayer.transform);

        // The warning view, the camera shaker and the switched-off barrier are set only after the
        // fade has closed, before the second dialog.
        GameUIManager.instance.warningViewController.Show();
        cameraShaker.SetActive(true);
        stageBarrierSwitch.isOn = false;

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        GameManager.instance.WinGame(true);
    }
}

/// <summary>
/// Starts the Dos fight with the same steps as the level 22 fight start, but without an NPC ally or
/// a player switch.
/// </summary>
public class Event_World_3_Level_24_FightStarted : GameEventObject
{
    public Enemy_Dos_BossMode entityDos;
    public SwitchableObject stageBarrierSwitch;
    public ViewController bossWarningViewController;

    public AudioClip battleMusic;
    public float battleCameraDistance = -10f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        bossWarningViewController.Show();
        GameEventUtil.ChangeBackgroundMusic(battleMusic);
        stageBarrierSwitch.isOn = true;
        MainCameraController.instance.SetTarget(PlayerCharactersManager.instance.selectedPlayer.transform);
        MainCameraController.instance.ChangeDistance(battleCameraDistance, 0.3f, Ease.OutQuad);

        yield return new WaitForSeconds(2f);

        // The boss component is enabled only after the 2 s warning, just before control returns.
        entityDos.enabled = true;

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }
}

/// <summary>
/// Final level ending: shows the win screen, waits for it to close, gives the completion reward at
/// most once, then shows the thanks panel for 3 s followed by the splash image.
/// </summary>
public class Event_World_3_Level_25_Ending : GameEventObject
{
    public EndingViewController endingViewController;
    public Reward completionReward;

    public override IEnumerator Play()
    {
        GameWinViewController gameWinView = (GameWinViewController)GameUIManager.instance.gameWinView;
        // Set before WinGame so the result view closes on continue, which lets the WaitForClosed
        // below finish.
        gameWinView.levelResultViewController.closeViewOnContinue = true;
        GameManager.instance.WinGame(true);

        yield return StartCoroutine(gameWinView.WaitForClosed());

        yield return StartCoroutine(ProvideReward());

        endingViewController.Show();

        endingViewController.thanksPanel.gameObject.SetActive(true);

        yield return new WaitForSeconds(3f);

        endingViewController.thanksPanel.gameObject.SetActive(false);
        endingViewController.splashImagePanel.gameObject.SetActive(true);
        // From() runs the tween from alpha 0 to the panel's current alpha over 0.3 s, so the
        // splash image fades in.
        endingViewController.splashImagePanel.DOFade(0f, 0.3f).From();
    }

    /// <summary>
    /// Decides from completionReward.type and saved data whether to pay out, gives the reward, and
    /// waits for the reward panel to open.
    /// </summary>
    IEnumerator ProvideReward()
    {
        bool shouldProvideReward = false;
        // The reward is one-time. Equipment is skipped when the inventory already holds that id.
        // Any reward type other than Equipment or Currency is never given.
        if (this.completionReward.type == RewardType.Equipment)
        {
            if (!GameDataManager.gameData.playerInventory.ContainsItem(this.completionReward.id))
                shouldProvideReward = true;
        }
        else if (this.completionReward.type == RewardType.Currency)
        {
            // Currency is given only if this level was not already marked completed. WinGame has
            // already run above, so whether it records completion decides if chips are ever paid
            // out here.
            if (!GameDataManager.gameData.IsLevelCompleted(LevelInfoManager.GetCurrentLevel()))
                shouldProvideReward = true;
        }

        // When nothing is due, the coroutine ends at once and the ending view follows with no
        // reward panel.
        if (shouldProvideReward)
        {
            RewardManager.GiveReward(this.completionReward);
            RewardPanelController.instance.Show(this.completionReward);
            // Waits only until the panel is Opened; the ending view is shown after that without
            // waiting for the panel to close.
            while (RewardPanelController.instance.viewState != ViewState.Opened)
            {
                yield return null;
            }
        }
    }
}
