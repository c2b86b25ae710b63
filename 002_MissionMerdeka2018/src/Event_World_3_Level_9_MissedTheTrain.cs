/*
 * Follows the same camera-on-train steps without a dialog and without touching station colliders,
 * and ends in GameOver instead of a win. After half a second the camera focuses on the train, the
 * train is switched on, and after the idle delay the game is over.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_9_MissedTheTrain : LevelIntroEvent
{
    public SwitchableObject trainSwitch;
    public Transform trainFocusPoint;

    public float trainFocusDuration = 2f;
    public float trainFocusIdleDuration = 4f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        // Focus on the train
        yield return StartCoroutine(GameEventUtil.CameraFocusAt(trainFocusPoint, trainFocusDuration));

        trainSwitch.isOn = true;

        // Idle for some time, then end the game
        yield return new WaitForSeconds(trainFocusIdleDuration);
        Singleton<GameManager>.instance.GameOver();
    }
}
