/*
 * Drives a staged escape whose current stage is held in the state field: Bakar hacks a terminal,
 * Ali escapes alone, Ali picks up Comot, then Bakar catches up and must reach the destination.
 * OnEventStarted looks up the three characters, sets the doors and subscribes the callbacks. Play
 * then walks the stages in order from its starting state, each waiting on a flag set by a trigger
 * callback. A shared countdown ends the game when it runs out. On a continue, the characters are
 * reset to the current stage's start and a copy of this event replays from that stage.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FinalEscapeEvent : GameEventObject
{
    private const string DialogBakarHacking = "Dialog_FinalEscape_BakarHacking";
    private const string DialogEscapeWithComot = "Dialog_FinalEscape_EscapeWithComot";
    private const string DialogBakarCatchUp = "Dialog_FinalEscape_BakarCatchUp";

    /// <summary>
    /// Stages in the order Play runs them; a run that starts at a later stage skips the earlier
    /// ones.
    /// </summary>
    public enum State
    {
        BakarHacking,
        AliEscape,
        AliAndComotEscape,
        BakarCatupUp,
    }

    public EndingEvent endingEvent;

    public StayTriggerSwitch hackTerminal;

    /// <summary>
    /// Countdown length in seconds that the AliEscape stage starts.
    /// </summary>
    public float escapeTimeTotal = 30f;

    /// <summary>
    /// Countdown length used only if the AliAndComotEscape stage finds this instance has not
    /// started a timer yet.
    /// </summary>
    public float escapeTime_AliAndComot = 10f;

    /// <summary>
    /// Same as escapeTime_AliAndComot, for the BakarCatupUp stage.
    /// </summary>
    public float escapeTime_Bakar = 10f;

    public Transform escapeStartPointPart1_Ali;

    public Transform escapeStartPointPart2_Ali;

    public Transform escapeStartPointPart2_Comot;

    public CollisionMessageRelay escapePart2CheckPoint;

    public Transform rushCorridor;

    public CollisionMessageRelay bakarCatchUpCheckpoint;

    public Transform bakarCatchUpSpawnPoint;

    public Transform aliWaitingPoint;

    public CollisionMessageRelay destinationCheckpoint;

    public Door rushCorridorEntrance;

    public Door blockDoor;

    public BackgroundMusicController backgroundMusicController;

    public AudioClip escapeMusic;

    /// <summary>
    /// The stage to start from; Play advances it as each stage finishes, and OnGameReContinued
    /// passes it to the replacement event.
    /// </summary>
    public State state;

    /// <summary>
    /// Filled in OnEventStarted with every Door under rushCorridor; the first entry is opened once
    /// Ali picks up Comot.
    /// </summary>
    private Door[] rushCorridorDoors;

    private bool reachedEscapePart2CheckPoint;

    private bool pickedUpComot;

    private bool reachedBakarCatchUpCheckpoint;

    private PlayerEntity playerAli;
    private PlayerEntity playerComot;
    private PlayerEntity playerBakar;

    /// <summary>
    /// Created on first use by StartCountdownTimer and kept for the life of this instance, so later
    /// stages reuse it.
    /// </summary>
    private LevelCountdownTimerController timer;

    public override void OnEventStarted()
    {
        base.OnEventStarted();

        rushCorridorDoors = rushCorridor.GetComponentsInChildren<Door>();

        playerAli = PlayerCharactersManager.instance.GetSelectablePlayer(CharacterId.Ali);
        playerComot = PlayerCharactersManager.instance.GetSelectablePlayer(CharacterId.Comot);
        playerBakar = PlayerCharactersManager.instance.GetSelectablePlayer(CharacterId.Bakar);

        playerAli.playerActionController.GetInteractionHandler<GrabbableObjectHandler>().canDropOrThrow = false;

        // Corridor doors are closed only when starting at one of the two escape stages.
        if (state == State.AliEscape || state == State.AliAndComotEscape)
        {
            for (int i = 0; i < rushCorridorDoors.Length; ++i)
            {
                rushCorridorDoors[i].isOpened = false;
            }
        }

        rushCorridorEntrance.isOpened = true;
        blockDoor.isOpened = false;
        
        // Each subscription here is removed in OnGameReContinued; OnAliPickedUpComot also removes
        // its own on the first call.
        GameManager.instance.GameReContinuedEvent += OnGameReContinued;

        playerAli.playerAnimatorController.PickUpAnimationCompletedEvent += OnAliPickedUpComot;

        escapePart2CheckPoint.TriggerEnterEvent += OnTriggerEnterEscapePart2CheckPoint;

        bakarCatchUpCheckpoint.TriggerEnterEvent += OnTriggerEnterBakarCatchUpCheckpoint;

        destinationCheckpoint.TriggerEnterEvent += OnTriggerEnterDestination;
    }

    /// <summary>
    /// Runs when the game is continued after a loss. It unsubscribes so this instance stops
    /// responding, and moves the characters of the current stage back to that stage's start points
    /// with reset stats. It then clears progress and plays a clone of this object set to the same
    /// stage. In BakarHacking no character is moved; only progress is reset.
    /// </summary>
    private void OnGameReContinued()
    {
        GameManager.instance.GameReContinuedEvent -= OnGameReContinued;

        playerAli.playerAnimatorController.PickUpAnimationCompletedEvent -= OnAliPickedUpComot;

        escapePart2CheckPoint.TriggerEnterEvent -= OnTriggerEnterEscapePart2CheckPoint;

        bakarCatchUpCheckpoint.TriggerEnterEvent -= OnTriggerEnterBakarCatchUpCheckpoint;

        destinationCheckpoint.TriggerEnterEvent -= OnTriggerEnterDestination;

        if (state == State.AliEscape)
        {
            playerAli.transform.position = escapeStartPointPart1_Ali.position;
            playerAli.transform.rotation = escapeStartPointPart1_Ali.rotation;
            playerAli.ResetStats();
        }
        else if (state == State.AliAndComotEscape)
        {
            // Ali's grab interaction is force-ended before Ali and Comot are moved to their
            // separate start points.
            playerAli.playerActionController.GetInteractionHandler<GrabbableObjectHandler>().ForceEndInteraction();

            playerAli.transform.position = escapeStartPointPart2_Ali.position;
            playerAli.transform.rotation = escapeStartPointPart2_Ali.rotation;
            playerAli.ResetStats();

            playerComot.transform.position = escapeStartPointPart2_Comot.position;
            playerComot.transform.rotation = escapeStartPointPart2_Comot.rotation;
            playerComot.ResetStats();
        }
        else if (state == State.BakarCatupUp)
        {
            playerBakar.transform.position = bakarCatchUpSpawnPoint.position;
            playerBakar.transform.rotation = bakarCatchUpSpawnPoint.rotation;
            playerBakar.ResetStats();
        }

        ResetEvent();

        // The copy is given the stage reached here so that its Play resumes from that stage.
        FinalEscapeEvent evt = GameObject.Instantiate(gameObject).GetComponent<FinalEscapeEvent>();
        evt.state = state;

        GameEventManager.instance.StopCurrentEvent();
        GameEventManager.instance.PlayEvent(evt);
    }

    /// <summary>
    /// Clears per-run progress: terminal progress goes back to 0 so the hacking stage waits again.
    /// It also clears the three stage flags and turns back on the primary action and gadgets that
    /// AliAndComotEscape disables on Ali.
    /// </summary>
    private void ResetEvent()
    {
        hackTerminal.progress = 0f;

        reachedEscapePart2CheckPoint = false;

        pickedUpComot = false;

        reachedBakarCatchUpCheckpoint = false;

        playerAli.playerActionController.enablePrimaryAction = true;
        playerAli.playerActionController.EnableAllGadgetsFunctionality();
    }

	public override IEnumerator Play()
	{
        while (GameManager.instance.gameState != GameState.Started)
        {
            yield return null;
        }

        if (state == State.BakarHacking)
        {
            // Hacking counts as begun once terminal progress reaches 0.01; the dialog then plays
            // with the HUD, the pad and Bakar's control off.
            while (hackTerminal.progress < 0.01f)
            {
                yield return null;
            }
            
            playerBakar.destroyable = false;
            playerComot.destroyable = false;

            GameUIManager.instance.ToggleHUDInteractability(false);
            VirtualPadController.instance.ToggleActive(false);
            TogglePlayerControllability(playerBakar, false);

            GameUIManager.instance.dialogPanelController.Show(DialogBakarHacking);
            if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Stopped)
            {
                yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
            }

            GameUIManager.instance.ToggleHUDInteractability(true);
            VirtualPadController.instance.ToggleActive(true);
            TogglePlayerControllability(playerBakar, true);

            state = State.AliEscape;
        }

        if (state == State.AliEscape)
        {
            backgroundMusicController.musicClip = escapeMusic;
            AudioManager.CrossFadeMusic(escapeMusic);

            // With defaults this starts a 30 s countdown; later stages in the same instance reuse
            // it, so one 30 s limit covers the whole run.
            StartCountdownTimer(escapeTimeTotal);

            PlayerPanelController.instance.TogglePlayerStatsPanel(playerBakar, false);
            PlayerPanelController.instance.TogglePlayerStatsPanel(playerComot, false);

            playerAli.transform.position = escapeStartPointPart1_Ali.position;
            playerAli.transform.rotation = escapeStartPointPart1_Ali.rotation;
            playerAli.ResetStats();

            playerComot.transform.position = escapeStartPointPart2_Comot.position;
            playerComot.transform.rotation = escapeStartPointPart2_Comot.rotation;
            playerComot.ResetStats();

            // Ali and Comot are placed at their start points first, then control switches to Ali.
            PlayerCharactersManager.instance.SwitchPlayer(playerAli);

            // Set by OnTriggerEnterEscapePart2CheckPoint when Ali enters that checkpoint.
            while (!reachedEscapePart2CheckPoint)
            {
                yield return null;
            }

            state = State.AliAndComotEscape;
        }

        if (state == State.AliAndComotEscape)
        {
            GameUIManager.instance.ToggleHUDInteractability(false);
            VirtualPadController.instance.ToggleActive(false);
            TogglePlayerControllability(playerAli, false);

            // The countdown is paused while the dialog shows and started again afterwards, so
            // dialog time is not counted.
            GameUIManager.instance.countdownTimer.PauseCountdown();
            
            GameUIManager.instance.dialogPanelController.Show(DialogEscapeWithComot);
            if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Stopped)
            {
                yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
            }
            
            VirtualPadController.instance.ToggleActive(true);
            GameUIManager.instance.ToggleHUDInteractability(true);
            TogglePlayerControllability(playerAli, true);

            GameUIManager.instance.countdownTimer.StartCountdown();
            // Example: a run that came through AliEscape already has its 30 s timer, so none is
            // made here; an instance that starts at this stage has none and gets a 10 s timer.
            if (timer == null)
            {
                StartCountdownTimer(escapeTime_AliAndComot);
            }

            // Set by OnAliPickedUpComot when Ali's pick-up animation completes.
            while (!pickedUpComot)
            {
                yield return null;
            }

            // While Ali carries Comot, his primary action and the IRIS, BounceBall and YoyoShield
            // gadgets are off; ResetEvent turns them back on.
            playerAli.playerActionController.enablePrimaryAction = false;

            playerAli.playerActionController.ToggleGadgetFunctionality(GadgetId.IRIS, false);
            playerAli.playerActionController.ToggleGadgetFunctionality(GadgetId.BounceBall, false);
            playerAli.playerActionController.ToggleGadgetFunctionality(GadgetId.YoyoShield, false);

            rushCorridorDoors[0].isOpened = true;

            while (!reachedBakarCatchUpCheckpoint)
            {
                yield return null;
            }

            state = State.BakarCatupUp;
        }

        // Control moves to Bakar at the catch-up point, and Ali is moved to aliWaitingPoint after
        // the dialog.
        if (state == State.BakarCatupUp)
        {
            playerBakar.transform.position = bakarCatchUpSpawnPoint.position;
            playerBakar.transform.rotation = bakarCatchUpSpawnPoint.rotation;
            playerBakar.ResetStats();

            PlayerCharactersManager.instance.SwitchPlayer(playerBakar);

            PlayerPanelController.instance.TogglePlayerStatsPanel(playerBakar, true);
            PlayerPanelController.instance.TogglePlayerStatsPanel(playerAli, false);
            PlayerPanelController.instance.TogglePlayerStatsPanel(playerComot, false);

            GameUIManager.instance.ToggleHUDInteractability(false);
            VirtualPadController.instance.ToggleActive(false);
            // Both characters lose control for the dialog, but only Bakar gets it back.
            TogglePlayerControllability(playerAli, false);
            TogglePlayerControllability(playerBakar, false);

            GameUIManager.instance.countdownTimer.PauseCountdown();

            GameUIManager.instance.dialogPanelController.Show(DialogBakarCatchUp);
            if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Stopped)
            {
                yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
            }

            GameUIManager.instance.ToggleHUDInteractability(true);
            VirtualPadController.instance.ToggleActive(true);
            TogglePlayerControllability(playerBakar, true);

            GameUIManager.instance.countdownTimer.StartCountdown();
            if (timer == null)
            {
                StartCountdownTimer(escapeTime_Bakar);
            }

            playerAli.transform.position = aliWaitingPoint.position;
            playerAli.transform.rotation = aliWaitingPoint.rotation;
        }
        
        // After the last stage, Play only waits for the game to complete; the ending itself starts
        // from OnTriggerEnterDestination when Bakar arrives.
        while (GameManager.instance.gameState != GameState.Completed)
        {
            yield return null;
        }
	}

    /// <summary>
    /// Control needs both the movement flag and the action controller component, so both are
    /// switched together.
    /// </summary>
    private void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl)
    {
        playerEntity.playerCharacterController.canControl = canControl;
        playerEntity.playerActionController.enabled = canControl;
    }

    /// <summary>
    /// The countdown is paused and the warning closed before this event is replaced by endingEvent.
    /// </summary>
    private void StartEnding()
    {
        GameUIManager.instance.countdownTimer.PauseCountdown();
        GameUIManager.instance.warningViewController.Close();

        GameEventManager.instance.StopCurrentEvent();
        GameEventManager.instance.PlayEvent(endingEvent);
    }

    /// <summary>
    /// The timer object is created and subscribed only once; later calls just set a new duration
    /// and show the warning view again.
    /// </summary>
    private void StartCountdownTimer(float duration)
    {
        if (timer == null)
        {
            timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
            timer.CountdownFinishedEvent += OnTimerCountdownFinished;
        }

        timer.duration = duration;
        
        GameUIManager.instance.warningViewController.Show();
    }
    
    private void OnTimerCountdownFinished()
    {
        GameManager.instance.GameOver();
        GameUIManager.instance.warningViewController.Close();
    }

    private void OnAliPickedUpComot()
    {
        playerAli.playerAnimatorController.PickUpAnimationCompletedEvent -= OnAliPickedUpComot;

        pickedUpComot = true;
    }

    /// <summary>
    /// Only Ali's own collider counts; anything else entering the trigger is ignored.
    /// </summary>
    private void OnTriggerEnterEscapePart2CheckPoint(CollisionMessageRelay sender, Collider otherCollider)
    {
        if (otherCollider.gameObject == playerAli.gameObject)
        {
            reachedEscapePart2CheckPoint = true;
        }
    }

    private void OnTriggerEnterBakarCatchUpCheckpoint(CollisionMessageRelay sender, Collider otherCollider)
    {
        if (otherCollider.gameObject == playerAli.gameObject)
        {
            reachedBakarCatchUpCheckpoint = true;
        }
    }

    /// <summary>
    /// Only Bakar reaching the destination starts the ending.
    /// </summary>
    private void OnTriggerEnterDestination(CollisionMessageRelay sender, Collider otherCollider)
    {
        if (otherCollider.gameObject == playerBakar.gameObject)
        {
            StartEnding();
        }
    }
}
