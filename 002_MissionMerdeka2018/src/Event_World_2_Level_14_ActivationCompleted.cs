/*
 * Waits for the robot HUD's activation animation to report completion, then shows a dialog. Play
 * subscribes to the HUD event and polls a flag each frame. The handler unsubscribes itself before
 * setting the flag, so only the first completion releases the wait.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_14_ActivationCompleted : GameEventObject
{
	private const string DialogPart_1 = "Dialog_World_2_Level_14_afterHUDappear";

    private bool activationCompleted;

    public override IEnumerator Play()
    {
        Singleton<RobotHUDController>.instance.hudAnimationController.ActivationCompletedEvent += OnActivationCompleted;

        while (!activationCompleted)
        {
            yield return null;
        }

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));
    }

    private void OnActivationCompleted()
    {
        Singleton<RobotHUDController>.instance.hudAnimationController.ActivationCompletedEvent -= OnActivationCompleted;
        activationCompleted = true;
    }
}
