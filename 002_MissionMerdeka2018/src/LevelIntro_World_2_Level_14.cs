/*
 * Once the intro dialog ends, the robot HUD is activated. When the whole intro event ends, the
 * level's activation-completed event is found in the scene and played, or skipped if absent.
 */
using System.Collections;

public class LevelIntro_World_2_Level_14 : LevelIntroEvent
{
    protected override IEnumerator PlayOnDialogFinished()
    {
        Singleton<RobotHUDController>.instance.hudAnimationController.ActivateHUD();

        yield break;
    }


    public override void OnEventEnded ()
    {
        base.OnEventEnded ();

        var eventObject = UnityEngine.Object.FindObjectOfType<Event_World_2_Level_14_ActivationCompleted>();

        if (eventObject != null)
            Singleton<GameEventManager>.instance.PlayEvent(eventObject);
    }
}
