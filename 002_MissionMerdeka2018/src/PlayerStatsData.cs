using System;

/// <summary>
/// Saved per-character progress: max HP, weapon level and the gadgets in each slot.
/// </summary>
[Serializable]
public class PlayerStatsData
{
    public CharacterId playerId;
    public int hpMax = 1;
    public int weaponLevel = 1;
    public GadgetId[] equippedGadgets = new GadgetId[3];

    public PlayerStatsData() { }
}
