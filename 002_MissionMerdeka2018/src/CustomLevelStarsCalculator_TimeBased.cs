/*
 * Awards 1 to 3 stars by comparing GameManager.levelClearTime against three inspector time limits.
 */
using UnityEngine;

public class CustomLevelStarsCalculator_TimeBased : CustomLevelStarsCalculator
{
    public float timeForStars3;
    public float timeForStars2;
    public float timeForStars1;


    public override int CalculateStars()
    {
        int stars = 1;

        float timeElapsed = Singleton<GameManager>.instance.levelClearTime;

        // The first limit met wins, and stars starts at 1: with limits 20, 30 and 35, a time of 25
        // gives 2 stars and a time of 40 still gives 1.
        if (timeElapsed <= timeForStars3)
            stars = 3;
        else if (timeElapsed <= timeForStars2)
            stars = 2;
        else if (timeElapsed <= timeForStars1)
            stars = 1;

        return stars;
    }
}
