/// <summary>
/// Serializable record pairing a gadget id with its level, starting at 1.
/// </summary>
[System.Serializable]
public class GadgetStatsData
{
    public GadgetId gadgetId;
    public int level = 1;

    public GadgetStatsData()
    {
    }

    public GadgetStatsData(GadgetId gadgetId)
    {
        this.gadgetId = gadgetId;
    }
}
