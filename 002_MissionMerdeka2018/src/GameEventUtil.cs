/*
 * Static helpers that event coroutines call to switch player input and the HUD on or off, show
 * dialogs, move the camera, spawn an exclamation icon, change the music, start countdowns and show
 * a warning overlay. Each helper reaches its system through a Singleton instance, and the
 * coroutine helpers are meant to be yielded from inside an event's Play.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameEventUtil
{
    private const string ExclamationIconPathInResources = "Effects/Exclamation_Blue";

    /// <summary>
    /// Switches HUD interactability, the virtual pad, the player panel and GameInput on or off
    /// together.
    /// </summary>
    public static void ToggleControlUI(bool active)
    {
        Singleton<GameUIManager>.instance.ToggleHUDInteractability(active);
        Singleton<VirtualPadController>.instance.ToggleActive(active);
        Singleton<PlayerPanelController>.instance.ToggleActive(active);

        Singleton<GameInput>.instance.enableInput = active;
    }

    public static void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl)
    {
        playerEntity.characterController.canControl = canControl;
        playerEntity.actionController.enabled = canControl;
    }

    public static void TogglePlayersInfiniteHp(bool infiniteHp)
    {
        // Applies to every player in the manager's list, not only to the selected one.
        IList<PlayerEntity> players = Singleton<PlayerCharactersManager>.instance.players;

        for (int i = 0; i < players.Count; i++)
        {
            players[i].infiniteHp = infiniteHp;
        }
    }

    /// <summary>
    /// A static method cannot start coroutines, so the caller's MonoBehaviour hosts the wait; when
    /// Show leaves the panel Hidden, the method returns without waiting.
    /// </summary>
    public static IEnumerator ShowDialog(MonoBehaviour eventObject, string dialog)
    {
        Singleton<GameUIManager>.instance.dialogPanelController.Show(dialog);
        if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Hidden)
        {
            yield return eventObject.StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
        }
    }

    public static void CameraTargetSelectedPlayer()
    {
        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);
    }

    public static IEnumerator CameraFocusAt(Transform focusPoint, float duration)
    {
        // Clearing the follow target keeps the camera controller from steering the camera while
        // the tween runs; call CameraTargetSelectedPlayer afterwards to follow the player again.
        Singleton<MainCameraController>.instance.SetTarget(null);

        var mainCameraTransform = Singleton<MainCameraController>.instance.transform;

        // DOKill(false) stops earlier tweens on the camera without jumping them to their end
        // values.
        mainCameraTransform.DOKill(false);

        // The sequence runs in LateUpdate and ignores Time.timeScale, so a pause based on
        // timeScale does not freeze the move.
        var sequence = DOTween.Sequence().SetUpdate(UpdateType.Late, true);
        Tween animPos = mainCameraTransform.DOMove(focusPoint.position, duration);
        // Position and rotation are both inserted at time 0, so they play together and finish
        // after duration seconds.
        sequence.Insert(0f, animPos);
        Tween animRot = mainCameraTransform.DORotate(focusPoint.eulerAngles, duration);
        sequence.Insert(0f, animRot);

        sequence.Play();

        yield return sequence.WaitForCompletion();
    }

    public static void DisplayExclamationIcon(Entity entity)
    {
        Vector3 position = entity.transform.position;

        var statusEffectCtrl = entity.statusEffectController;
        if (statusEffectCtrl != null)
        {
            // Raises the icon by the entity's top offset when the entity has a status effect
            // controller; otherwise the icon appears at the entity's origin.
            position = entity.transform.position + statusEffectCtrl.positionOffsetTop;
        }

        DisplayExclamationIcon(position, entity.transform);
    }

    public static void DisplayExclamationIcon(Vector3 position, Transform target)
    {
        var prefab = Resources.Load<GameObject>(ExclamationIconPathInResources);
        if (prefab != null)
        {
            GameObject instance = ObjectPool.Spawn(prefab);
            // The world position is set after parenting, so the icon appears at position and then
            // moves with target.
            instance.transform.SetParent(target);
            instance.transform.position = position;
            instance.transform.rotation = Quaternion.identity;
        }
    }

    public static void ChangeBackgroundMusic(AudioClip musicClip)
    {
        BackgroundMusicController backgroundMusicCtrl = Singleton<BackgroundMusicController>.instance;
        if (backgroundMusicCtrl != null)
        {
            backgroundMusicCtrl.musicClip = musicClip;
            backgroundMusicCtrl.Play();
        }
    }

    public static LevelCountdownTimerController StartCountdownTimer(float duration, System.Action countdownFinishedAction, bool autoDestroyOnCountdownFinished = false)
    {
        // Each call creates a separate "Countdown" GameObject and returns its timer, so the caller
        // can change it further.
        LevelCountdownTimerController timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
        timer.duration = duration;
        timer.CountdownFinishedEvent += countdownFinishedAction;
        timer.autoDestroy = autoDestroyOnCountdownFinished;

        return timer;
    }

    public static void ToggleWarningOverlay(bool active)
    {
        if (active)
        {
            Singleton<GameUIManager>.instance.warningViewController.Show();
        }
        else
        {
            Singleton<GameUIManager>.instance.warningViewController.Close();
        }
    }
}
