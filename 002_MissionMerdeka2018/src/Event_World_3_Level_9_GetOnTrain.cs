/*
 * With input locked, shows a short dialog, moves the camera to the train, switches the train on
 * and disables the station colliders, then waits and wins the level. Player input is not returned
 * before the win.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_9_GetOnTrain : LevelIntroEvent
{
    private const string DialogPart_1 = "Dialog_World_3_Level_9 _Get_On_Train";

    public SwitchableObject trainSwitch;
    public GameObject trainStationColliders;
    public Transform trainFocusPoint;

    /// <summary>
    /// Both are in scaled seconds: the camera move takes trainFocusDuration and the scene then
    /// holds for trainFocusIdleDuration, so with the defaults the win comes 2 + 4 = 6 seconds after
    /// the move starts.
    /// </summary>
    public float trainFocusDuration = 2f;
    public float trainFocusIdleDuration = 4f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Focus on the train
        yield return StartCoroutine(GameEventUtil.CameraFocusAt(trainFocusPoint, trainFocusDuration));

        trainSwitch.isOn = true;
        trainStationColliders.SetActive(false);

        // Idle for some time, then win the level
        yield return new WaitForSeconds(trainFocusIdleDuration);
        Singleton<GameManager>.instance.WinGame(true);
    }
}
