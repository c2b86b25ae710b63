/*
 * Serializable achievement record whose description is a format string; formattedDescription puts
 * targetProgress into its {0} slot.
 */
using System;

[Serializable]
public class AchievementData
{
    public AchievementId id;
    public string facebookId;
    public string name;
    public string description;
    public int points;
    public float targetProgress;
    public bool hidden;
    public Reward reward;

    public string formattedDescription
    {
        get
        {
            // "N0" gives whole numbers with group separators, so 1500 becomes "1,500" under an
            // English culture.
            return string.Format(description, targetProgress.ToString("N0"));
        }
    }
}
