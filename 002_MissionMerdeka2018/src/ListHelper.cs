using System.Collections.Generic;
using UnityEngine;

public static class ListHelper
{
    /// <summary>
    /// Shuffles the list in place.
    /// </summary>
    public static void Shuffle<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    /// <summary>
    /// count different items picked at random, in random order (all of them when count is larger).
    /// </summary>
    public static List<T> ChooseSet<T>(IList<T> items, int count)
    {
        List<T> set = new List<T>(items);
        Shuffle(set);
        if (count < set.Count)
        {
            set.RemoveRange(count, set.Count - count);
        }
        return set;
    }
}
