/// <summary>
/// Takes Lanbetec out of the party and hides him for this level.
/// </summary>
public class LevelIntro_World_3_Level_1 : LevelIntroEvent
{
    public override void OnEventStarted()
    {
        base.OnEventStarted();

        // Remove Lanbetec for this level
        var playerLanbetec = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Lanbetec);
        Singleton<PlayerCharactersManager>.instance.RemovePlayer(playerLanbetec);
        playerLanbetec.gameObject.SetActive(false);
    }
}
