/*
 * Intro that, after the dialog, hides the primary action, gadget, gadget menu and item menu
 * buttons, turns off reviving and starts a 30-second countdown whose countdownFinishedEvent is
 * GameWinEvent.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Sp_5 : LevelIntroEvent
{
    protected override IEnumerator PlayOnDialogFinished()
    {
        Singleton<VirtualPadController>.instance.TogglePrimaryActionButton(false);
        Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
        Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);
        Singleton<VirtualPadController>.instance.ToggleItemMenuButton(false);

        LevelCountdownTimerController timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
        timer.duration = 30f;
        timer.countdownFinishedEvent = "GameWinEvent";

        Singleton<GameManager>.instance.canReviveWhenGameOver = false;

        yield break;
    }
}
