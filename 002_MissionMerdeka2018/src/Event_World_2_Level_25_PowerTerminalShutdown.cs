/*
 * Runs after the power terminal button in level 25. Input is locked for two seconds, the control
 * room door shuts with a sound, and a dialog plays. The trigger for the boss appearance is
 * switched on only after control returns.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_25_PowerTerminalShutdown : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_25_1afterPressButton";

    public Door controlRoomController;
    public GameObject eventTrigger_TrezAppeared;
    public AudioClip shutdownSound;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(2f);

        controlRoomController.isOpened = false;

        AudioManager.PlaySoundOneShot(shutdownSound);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        // Enabled last, so the next event's trigger is not live during this sequence.
        eventTrigger_TrezAppeared.SetActive(true);
    }
}
