/*
 * Runs the ending of the green-packet level as one coroutine chain. It locks out input and the
 * camera controller and marks the game won. It then shows a closing dialog chosen by whether every
 * packet was collected and moves the camera to a fixed point while switching it to an orthographic
 * view. Next it stops the door timers, brightens a lens flare, hides the level, and shows the
 * ending panel. Last, it grants one reward and loads the level selection scene. Each step waits
 * for the one before it, and both the dialog and the reward read the same collected and total
 * counts from RayaLevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HariRayaLevelEndingEvent : GameEventObject
{
    private const string DialogHariRayaLevelEnding_Completed = "Dialog_HariRayaLevelEnding_Completed";
    private const string DialogHariRayaLevelEnding_Incomplete = "Dialog_HariRayaLevelEnding_Incomplete";

    public Transform cameraTransitionPoint;
    public GameObject level;
    public LensFlare lensflare;

    public List<DoorOnOffCycleTimer> doorTimers;
    public GameObject fakeFogPlane;
    public GameObject[] objectsToBeActivated;


    public float cameraTransitionDuration = 10;
    public int orthographicSize = 5;
    public float lensflareTransitionDuration = 2f;
    public float endingPanelTransitionDelay = 5;

    public UIViewController endingPanelController;

    public Reward perfectReward;
    public Reward alternativePerfectReward;
    public Reward standardReward;
    public Reward alternativeStandardReward;

    /// <summary>
    /// Each step is awaited in turn, so the scene change at the end only happens once the reward
    /// panel reports Shown. Disabling MainCameraController first leaves the camera transform to the
    /// tweens in TransitionCamera.
    /// </summary>
    public override IEnumerator Play()
    {
        Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
        Singleton<VirtualPadController>.instance.ToggleActive(false);
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerCharacterController.canControl = false;
        Singleton<PlayerPanelController>.instance.ToggleActive(false);
        Singleton<MainCameraController>.instance.enabled = false;

        Singleton<GameManager>.instance.WinGame(false);

        fakeFogPlane.SetActive(false);

        yield return StartCoroutine(ShowDialog());

        yield return StartCoroutine(TransitionCamera());

        DisableDoorTimers();

        // These objects are switched on after the camera has arrived and the door timers have
        // stopped, then get endingPanelTransitionDelay seconds before the level is hidden.
        foreach (GameObject g in objectsToBeActivated)
        {
            g.SetActive(true);
        }

        yield return new WaitForSeconds(endingPanelTransitionDelay);

        yield return StartCoroutine(TransitionOutLevel());

        yield return StartCoroutine(ShowEndingPanel());

        yield return StartCoroutine(GiveRewards());

        GameSceneManager.GoToScene("LevelSelection", false);
    }

    IEnumerator ShowDialog()
    {
        // Completion means collected is at least total, so 12 of 12 picks the Completed dialog and
        // 11 of 12 the Incomplete one; a total of 0 counts as complete.
        bool isGreenPacketCollectionCompleted = Singleton<RayaLevelManager>.instance.collectedGreenPacketCount >= Singleton<RayaLevelManager>.instance.totalGreenPacketCount;
        string dialog = isGreenPacketCollectionCompleted ? DialogHariRayaLevelEnding_Completed : DialogHariRayaLevelEnding_Incomplete;

        Singleton<GameUIManager>.instance.dialogPanelController.Show(dialog);
        // Waits for the dialog to close, whether it is still showing or already shown; a missing dialog stays hidden.
        if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Hidden)
            yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
    }

    /// <summary>
    /// A null or empty list does nothing. For each timer, the timer is disabled before its door is
    /// set closed, so the door is left shut with no timer running to reopen it.
    /// </summary>
    private void DisableDoorTimers()
    {
        if (doorTimers == null || doorTimers.Count <= 0)
            return;

        for (int i = 0; i < doorTimers.Count; i++)
        {
            doorTimers[i].enabled = false;
            doorTimers[i].door.isOpened = false;
        }
    }

    /// <summary>
    /// The move and the rotate are both inserted at time 0, so they run together over
    /// cameraTransitionDuration while the projection switch runs alongside as a coroutine. The
    /// switch is awaited first, then the sequence, so the method returns only when both are done.
    /// </summary>
    IEnumerator TransitionCamera()
    {
        Transform cameraTransform = Singleton<MainCameraController>.instance.transform;
        Camera camera = Camera.main;

        Sequence sequence = DOTween.Sequence();

        sequence.Insert(0, cameraTransform.DOMove(cameraTransitionPoint.position, cameraTransitionDuration));
        sequence.Insert(0, cameraTransform.DORotate(cameraTransitionPoint.eulerAngles, cameraTransitionDuration));

        yield return StartCoroutine(CameraProjectionSwitcher.SwitchOrthographic(camera, orthographicSize, cameraTransitionDuration, 1.9f));

        yield return sequence.WaitForCompletion();
    }

    IEnumerator TransitionOutLevel()
    {
        lensflare.gameObject.SetActive(true);

        // From() turns this into a tween from 0 up to the flare's current brightness, so the flare
        // brightens from dark to its set value over lensflareTransitionDuration.
        Tween tween = DOTween.To(() => lensflare.brightness, x => { lensflare.brightness =x; }, 0, lensflareTransitionDuration).From();

        yield return tween.WaitForCompletion();

        // The level and the player are hidden only once the flare has reached full brightness.
        level.SetActive(false);
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// The flare is switched off as soon as the panel starts Showing. The method then keeps waiting
    /// until the panel is fully Shown.
    /// </summary>
    IEnumerator ShowEndingPanel()
    {
        endingPanelController.Show();

        while (endingPanelController.viewState != ViewState.Showing)
            yield return null;

        lensflare.gameObject.SetActive(false);

        while (endingPanelController.viewState != ViewState.Shown)
            yield return null;
    }

    /// <summary>
    /// With every packet collected, the choice is perfectReward if it is not yet owned, else
    /// standardReward if it is not owned, else alternativePerfectReward. Otherwise it is
    /// standardReward if not owned, else alternativeStandardReward. For example, with all packets
    /// collected, perfectReward owned and standardReward not, the player gets standardReward. The
    /// starting value is replaced on every branch.
    /// </summary>
    IEnumerator GiveRewards()
    {
        Reward reward = alternativeStandardReward;

        if (Singleton<RayaLevelManager>.instance.collectedGreenPacketCount >= Singleton<RayaLevelManager>.instance.totalGreenPacketCount)
        {
            if (!GameDataManager.gameData.playerInventory.ContainsItem(perfectReward.id))
            {
                reward = perfectReward;
            }
            else if (!GameDataManager.gameData.playerInventory.ContainsItem(standardReward.id))
            {
                reward = standardReward;
            }
            else
            {
                reward = alternativePerfectReward;
            }
        }
        else
        {
            if (!GameDataManager.gameData.playerInventory.ContainsItem(standardReward.id))
            {
                reward = standardReward;
            }
            else
            {
                reward = alternativeStandardReward;
            }
        }

        // The reward is granted before the panel opens, and the wait ends once the panel is Shown,
        // not when it is closed.
        RewardManager.GiveReward(reward);

        RewardPanelController.instance.Show(reward);

        while (RewardPanelController.instance.viewState != ViewState.Shown)
        {
            yield return null;
        }
    }
}
