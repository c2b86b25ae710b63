/*
 * Reads the Last-Modified response header of a WWW request as a DateTime, returning null when
 * there are no headers, the header is absent, or its text does not parse.
 */
using System;
using UnityEngine;

public static class WWWExtensions
{
    public const string HeaderLastModified = "LAST-MODIFIED";

    public static DateTime? GetLastModifiedDateTime(this WWW www)
    {
        if (www.responseHeaders == null)
        {
            return null;
        }

        string lastModifiedText = null;
        // TryGetValue leaves lastModifiedText null when the key is missing, and the empty check
        // below handles that.
        www.responseHeaders.TryGetValue(HeaderLastModified, out lastModifiedText);

        if (string.IsNullOrEmpty(lastModifiedText))
        {
            return null;
        }
        else
        {
            DateTime result;

            if (!DateTime.TryParse(lastModifiedText, out result))
            {
                return null;
            }
            else
            {
                return result;
            }
        }
    }
}
