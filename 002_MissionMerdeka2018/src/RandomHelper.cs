using UnityEngine;

public static class RandomHelper
{
    /// <summary>
    /// Picks an index with chance proportional to its weight, e.g. weights 1 and 3 give index 1
    /// three times in four.
    /// </summary>
    public static int ChooseProbability(params float[] probabilities)
    {
        float total = 0f;
        for (int i = 0; i < probabilities.Length; i++)
        {
            total += probabilities[i];
        }

        float roll = Random.value * total;
        float cumulative = 0f;
        for (int i = 0; i < probabilities.Length; i++)
        {
            cumulative += probabilities[i];
            if (roll < cumulative)
            {
                return i;
            }
        }

        // A roll equal to the total lands on the last weighted index.
        for (int i = probabilities.Length - 1; i > 0; i--)
        {
            if (probabilities[i] > 0f)
            {
                return i;
            }
        }
        return 0;
    }
}
