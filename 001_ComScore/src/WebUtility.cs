/*
 * Checks connectivity in two stages: first the device's reachability, then a WWW request to a test
 * URL that is polled each frame until it finishes or times out.
 */
using System.Collections;
using UnityEngine;
using System;

public static class WebUtility
{
    public const string TestUrl = "http://www.google.com";
	public const float DefaultConnectionCheckTimeout = 10.0f;

    public static IEnumerator CheckInternetConnection(Action<bool> completionHandler, string url = TestUrl, float timeout = DefaultConnectionCheckTimeout)
    {
        // Try to check internet connection in the basic way
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            completionHandler(false);
            yield break;
        }
			
        // Then make an actual WWW request
        var timeStart = Time.time;
        var www = new WWW(url);

        while (!www.isDone)
        {
			// Time.time advances only between frames, so the timeout is checked once per yield;
			// completionHandler runs exactly once on each path.
			if (Time.time - timeStart > timeout)
			{
				www.Dispose();
				completionHandler(false);
				yield break;
			}

            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
        	completionHandler(false);
        }
        else
        {
			completionHandler(true);
        }

        www.Dispose();
    }

}
