using System.Collections;

/// <summary>
/// Takes Lanbetec out of the selectable party and finishes at once without waiting a frame.
/// </summary>
public class Event_World_3_Level_5_RemoveLanbetec : GameEventObject
{
    public override IEnumerator Play()
    {
        Singleton<PlayerCharactersManager>.instance.RemovePlayer(Singleton<PlayerCharactersManager>.instance.GetSelectablePlayer(CharacterId.Lanbetec));
        yield break;
    }
}
