/// <summary>
/// Base for the gadget trackers, which are revealed only once gadgetId is unlocked in the save
/// data.
/// </summary>
public class Achievement_Gadget : AchievementObject
{
    public GadgetId gadgetId;

    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsGadgetUnlocked(gadgetId);
    }
}
