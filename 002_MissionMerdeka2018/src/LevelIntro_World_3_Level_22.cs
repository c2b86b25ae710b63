/// <summary>
/// Level intro that hides the virtual pad and player panel when it starts. When the intro ends, it
/// finds the scene's Event_World_3_Level_22_Encounter and plays it through the event manager if one
/// exists.
/// </summary>
public class LevelIntro_World_3_Level_22 : LevelIntroEvent
{
    protected override void Start()
    {
        base.Start();

        Singleton<VirtualPadController>.instance.ToggleActive(false);
        Singleton<PlayerPanelController>.instance.ToggleActive(false);
    }

    public override void OnEventEnded()
    {
        base.OnEventEnded();

        var opening = FindObjectOfType<Event_World_3_Level_22_Encounter>();

        if (opening != null)
        {
            Singleton<GameEventManager>.instance.PlayEvent(opening, false);
        }
    }
}
