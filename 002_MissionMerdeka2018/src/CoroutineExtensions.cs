using System;
using System.Collections;
using UnityEngine;

public static class CoroutineExtensions
{
    /// <summary>
    /// A coroutine that waits the given seconds of scaled time and then runs the action.
    /// </summary>
    public static IEnumerator WaitFor(this MonoBehaviour behaviour, float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
