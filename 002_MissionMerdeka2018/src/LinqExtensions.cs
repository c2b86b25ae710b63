using System;
using System.Collections.Generic;
using System.Linq;

public static class LinqExtensions
{
    /// <summary>
    /// Sorted by the key, ascending for a positive direction and descending for a negative one.
    /// </summary>
    public static IEnumerable<T> SortBy<T>(this IEnumerable<T> source, Func<T, float> key, int direction = 1)
    {
        return direction < 0 ? source.OrderByDescending(key) : source.OrderBy(key);
    }
}
