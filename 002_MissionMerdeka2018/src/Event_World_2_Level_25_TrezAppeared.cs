/*
 * Boss intro for level 25. Input is locked, the elevator exit closes, boss music starts and the
 * player turns toward the boss. The camera is tweened to a focus point before the debut sound and
 * dialog. Afterwards a boss warning shows and, a second later, the camera follows the player
 * locked onto the boss, the boss's script is enabled and control returns.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Event_World_2_Level_25_TrezAppeared : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_25_trezAppeared";

    public EnemyBoss_Trez enemyBoss_Trez;
    public Transform bossFocusPoint;
    public Door elevatorExit;
    public float boosFocusDuration = 2f;
    public float bossFightCameraDistance = -25f;
    public Vector3 bossFightCameraAngles;
    public float bossFightCameraTransitionDuration = 2f;
    public ViewController bossWarningViewController;
    public BackgroundMusicController backgroundMusicController;
    public AudioClip bossMusic;
    public AudioClip trezDebutSound;


    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        elevatorExit.isOpened = false;

        backgroundMusicController.musicClip = bossMusic;

        AudioManager.CrossFadeMusic(bossMusic, 1f);


        GameEventUtil.DisplayExclamationIcon(Singleton<PlayerCharactersManager>.instance.selectedPlayer);

        Vector3 lookDirection = enemyBoss_Trez.transform.position  - Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform.position;
        // Zeroing y keeps the turn horizontal: a boss at (10, 5, 0) and a player at the origin
        // give (10, 0, 0).
        lookDirection.y = 0;

        Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerCharacterController.LookAtDirection(lookDirection);

        yield return new WaitForSeconds(1f);

		enemyBoss_Trez.gameObject.SetActive(true);
        // The object becomes visible but its component stays disabled, so the boss does not act
        // during the intro; it is re-enabled after the dialog.
        enemyBoss_Trez.enabled = false;

        Singleton<MainCameraController>.instance.SetTarget(null);

        Transform mainCameraTransform = Singleton<MainCameraController>.instance.transform;

        // Late update with independent-update set to true makes this camera move ignore
        // Time.timeScale and run after the other updates.
        Sequence sequence = DOTween.Sequence()
                                   .SetUpdate(UpdateType.Late, true);

        Tween tween = mainCameraTransform.DOMove(bossFocusPoint.position, boosFocusDuration);
        sequence.Insert(0f, tween);

        tween = mainCameraTransform.DORotate(bossFocusPoint.eulerAngles, boosFocusDuration);
        sequence.Insert(0f, tween);

        sequence.Play();

        yield return sequence.WaitForCompletion();

        AudioManager.PlaySoundOneShot(trezDebutSound);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        bossWarningViewController.Show();

        yield return new WaitForSeconds(1f);

        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);
        Singleton<MainCameraController>.instance.AddLockedOnTarget(enemyBoss_Trez.transform, enemyBoss_Trez.gameObject);

        enemyBoss_Trez.enabled = true;
        Singleton<MainCameraController>.instance.distance = bossFightCameraDistance;

        // Not awaited: control comes back while the camera is still rotating to the fight angles
        // over bossFightCameraTransitionDuration seconds.
        mainCameraTransform.DORotate(bossFightCameraAngles, bossFightCameraTransitionDuration);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}
