using System;

/// <summary>
/// Record when clear the arena.
/// </summary>
[Serializable]
public class ArenaRecord
{
    public ArenaId arenaId;
    public CharacterId characterId;
    /// <summary>
    /// Holds the round reached and the run stats saved when an arena is cleared.
    /// </summary>
    public int clearedRound;
    public float timeUsed;
    public int playerLevel;
    public int score;
}
