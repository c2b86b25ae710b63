using System;

/// <summary>
/// The player's overall level and experience, kept in the save game. Each level needs
/// ExpPerLevel times the current level to pass.
/// </summary>
[Serializable]
public class PlayerLevelStats
{
    public const int ExpPerLevel = 100;

    public int level = 1;
    public int exp;

    public PlayerLevelStats() { }

    public int GetExpToNextLevel()
    {
        return level * ExpPerLevel;
    }

    /// <summary>
    /// 0 at the start of the level, approaching 1 just before the next one.
    /// </summary>
    public float GetExpProgressToNextLevel()
    {
        return (float)exp / GetExpToNextLevel();
    }

    /// <summary>
    /// Adds experience and moves up as many levels as it pays for; true if the level went up.
    /// </summary>
    public bool IncreaseExp(int amount)
    {
        if (amount <= 0)
        {
            return false;
        }

        int oldLevel = level;
        exp += amount;

        while (exp >= GetExpToNextLevel())
        {
            exp -= GetExpToNextLevel();
            level++;
        }

        return level > oldLevel;
    }
}
