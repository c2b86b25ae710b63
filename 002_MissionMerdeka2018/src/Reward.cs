using System;

/// <summary>
/// What a player receives: an amount of currency, or items by item id.
/// </summary>
[Serializable]
public class Reward
{
    public RewardType type;
    public string id;
    public int amount = 1;

    public Reward() { }

    public Reward(RewardType type, string id, int amount)
    {
        this.type = type;
        this.id = id;
        this.amount = amount;
    }
}
