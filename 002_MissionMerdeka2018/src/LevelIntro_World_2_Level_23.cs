/*
 * Hides the virtual pad and player panel at intro start and, once the intro ends, plays the
 * level's escape event if the scene contains one.
 */
using UnityEngine;

public class LevelIntro_World_2_Level_23 : LevelIntroEvent
{
	protected override void Start ()
	{
		base.Start ();

		Singleton<VirtualPadController>.instance.ToggleActive(false);
		Singleton<PlayerPanelController>.instance.ToggleActive(false);
	}


    public override void OnEventEnded ()
    {
        base.OnEventEnded ();

        var eventObject = Object.FindObjectOfType<Event_World_2_Level_23_Escape>();

        if (eventObject != null)
            Singleton<GameEventManager>.instance.PlayEvent(eventObject);
    }
}
