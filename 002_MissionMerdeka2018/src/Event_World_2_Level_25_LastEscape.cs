/*
 * Opening of the level 25 escape run. It switches to danger music, speeds up auto-advancing
 * dialog, and while that dialog plays moves the freed camera to two focus points in turn. Between
 * the two moves, the room entrance opens, the player is placed at the escape start and the runner
 * controller starts. Once the second move ends, the runner camera follows the player. Dialog panel
 * settings are saved at the start and restored only after the dialog closes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Event_World_2_Level_25_LastEscape : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_25_4trezEscaped";

    public PlayerRunnerController playerRunnerController;

    public float delayToSetPlayerEscapeStartPoint = 1f;
    public Transform playerEscapeStartPoint;
    public float cameraFocusDuration1 = 2f;
    public Transform cameraFocusPoint1;
    public float cameraFocusDuration2 = 2f;
    public Transform cameraFocusPoint2;
    public float runnerCameraDistance;
    public Vector3 runnerCameraOffset;
    public Vector3 runnerCameraTargetOffset;
    public float runnerCameraRotateSpeed;
    public WaypointPath cameraPath;
    public float cameraPathFollowDuration = 3f;
    public Door roomEntrance;
    public GameObject invisbleWalls;
    public float dialogAutoProceedDuration = 2f;
    public float dialogTypewritingSpeed = 100f;
    public BackgroundMusicController backgroundMusicController;
    public AudioClip dangerMusic;


    /// <summary>
    /// Hold the dialog panel's values from before the event so they can be put back at the end.
    /// </summary>
    private float originalDialogAutoProceedDuration;
    private float originalDialogTypewritingSpeed;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        backgroundMusicController.musicClip = dangerMusic;

        AudioManager.CrossFadeMusic(dangerMusic, 1f);


        DialogPanelController dialogPanel = Singleton<GameUIManager>.instance.dialogPanelController;

        originalDialogAutoProceedDuration = dialogPanel.timeToProceedToNextSpeech;
        originalDialogTypewritingSpeed = dialogPanel.typewritingSpeed;

        dialogPanel.timeToProceedToNextSpeech = dialogAutoProceedDuration;
        dialogPanel.typewritingSpeed = dialogTypewritingSpeed;
        // Auto-proceed advances the speeches on their own, since the control UI is hidden and the
        // dialog is not awaited here.
        dialogPanel.autoProceed = true;

        // Not yielded: the dialog runs alongside the camera moves and runner setup, and is only
        // waited on at the end.
        StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Clearing the target stops the camera following anyone, so the tweens below can move it
        // freely.
        Singleton<MainCameraController>.instance.SetTarget(null);

        Transform cameraTransform = Singleton<MainCameraController>.instance.transform;

        Sequence sequence = DOTween.Sequence();

        Tween tween = cameraTransform.DOMove(cameraFocusPoint1.position, cameraFocusDuration1);
        sequence.Insert(0f, tween);
        
        tween = cameraTransform.DORotate(cameraFocusPoint1.eulerAngles, cameraFocusDuration1);
        sequence.Insert(0f, tween);

        // Move and rotation are both inserted at time 0, so they run together and the sequence
        // ends after cameraFocusDuration1 (2 seconds by default).
        yield return sequence.WaitForCompletion();


        roomEntrance.isOpened = true;
        invisbleWalls.SetActive(false);


        sequence = DOTween.Sequence();

        tween = cameraTransform.DOMove(cameraFocusPoint2.position, cameraFocusDuration2);
        sequence.Insert(0f, tween);
        
        tween = cameraTransform.DORotate(cameraFocusPoint2.eulerAngles, cameraFocusDuration2);
        sequence.Insert(0f, tween);


        // The second sequence is not waited on yet, so this delay, the player placement and the
        // runner setup overlap the camera move. With the defaults of 1 and 2 seconds, the player
        // is placed one second into it.
        yield return new WaitForSeconds(delayToSetPlayerEscapeStartPoint);

        PlayerEntity player = Singleton<PlayerCharactersManager>.instance.selectedPlayer;

        player.transform.position = playerEscapeStartPoint.position;
        player.transform.rotation = playerEscapeStartPoint.rotation;

        playerRunnerController.gameObject.SetActive(true);
        playerRunnerController.Initialize();

        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        // Runner settings are applied now, but the target is only set after the camera reaches the
        // second point.
        MainCameraController_RunnerMode runnerCamera = Singleton<MainCameraController>.instance as MainCameraController_RunnerMode;

        runnerCamera.distance = runnerCameraDistance;
        runnerCamera.offset = runnerCameraOffset;
        runnerCamera.targetOffset = runnerCameraTargetOffset;
        runnerCamera.rotateSpeed = runnerCameraRotateSpeed;


        // Wait until the camera has reached the second focus point.
        yield return sequence.WaitForCompletion();

        runnerCamera.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);
        runnerCamera.enableRunnerMode = true;

        GameEventUtil.ToggleControlUI(true);


        // Waits until the dialog have finished displaying all of its messages.
        yield return StartCoroutine(dialogPanel.WaitForClosed());

        // Restores the panel to its earlier state so later dialogs use normal speed and manual
        // advance.
        dialogPanel.autoProceed = false;
        dialogPanel.timeToProceedToNextSpeech = originalDialogAutoProceedDuration;
        dialogPanel.typewritingSpeed = originalDialogTypewritingSpeed;
    }
}
