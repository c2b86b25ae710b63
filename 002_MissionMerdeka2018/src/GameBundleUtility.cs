/*
 * Static helpers that compare dotted version strings and format byte counts as short text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static helper class.
/// </summary>
public static class GameBundleUtility
{
    /// <summary>
    /// Compares part by part as integers after padding the shorter list with zeros, and returns 1,
    /// -1 or 0. For example, 1.2 against 1.2.0 gives 0 and 1.10 against 1.9 gives 1. Parts that
    /// fail to parse are dropped, so later parts shift left.
    /// </summary>
    public static int CompareVersion(string version1, string version2)
    {
        var v1Strings = version1.Split('.');
        List<int> v1 = new List<int>();
        for (int i = 0; i < v1Strings.Length; i++)
        {
            int number = 0;
            if (Int32.TryParse(v1Strings[i], out number))
            {
                v1.Add(number);
            }
        }

        var v2Strings = version2.Split('.');
        List<int> v2 = new List<int>();
        for (int i = 0; i < v2Strings.Length; i++)
        {
            int number = 0;
            if (Int32.TryParse(v2Strings[i], out number))
            {
                v2.Add(number);
            }
        }

        while (v1.Count < v2.Count)
        {
            v1.Add(0);
        }
        while (v2.Count < v1.Count)
        {
            v2.Add(0);
        }

        for (int i = 0; i < v1.Count; i++)
        {
            if (v1[i] > v2[i])
            {
                return 1;
            }
            else if (v2[i] > v1[i])
            {
                return -1;
            }
        }
        return 0;
    }

    public static string BytesToString(long byteCount)
    {
        string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
        if (byteCount == 0)
            return "0" + suf[0];
        long bytes = Math.Abs(byteCount);
        // The base-1024 logarithm chooses the unit: 1536 gives place 1 and the text 1.5KB.
        // Negative counts keep their sign through Math.Sign.
        int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
        double num = Math.Round(bytes / Math.Pow(1024, place), 1);
        return (Math.Sign(byteCount) * num).ToString() + suf[place];
    }
}
