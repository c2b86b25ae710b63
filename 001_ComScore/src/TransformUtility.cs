using UnityEngine;
using System.Collections;

public static class TransformUtility
{
    /// <summary>
    /// Performs a sine move.
    /// </summary>
    /// <returns>The move.</returns>
    /// <param name="target">The target Transform.</param>
    /// <param name="to">The Vector3 position to tween the Transform to.</param>
    /// <param name="duration">The time in second the tween will take.</param>
    /// <param name="period">Number of half-wave sine movements along the given axis.</param>
    /// <param name="amplitude">Amplitude of the sine wave along the axis.</param>
    /// <param name="local">If set to <c>true</c> local.</param>
    public static IEnumerator SineMoveTowards(Transform target, Vector3 to, float duration, float period, float amplitude, bool local = true)
    {
        // The position moves in a straight line from 'from' to 'to', and y oscillates around
        // that line. A duration of zero or less never enters the loop.
        float elapsed = 0;

        var from = local ? target.localPosition : target.position;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            // Clamping makes the last frame land exactly at t = 1, so the line ends at 'to'.
            if (elapsed > duration)
            {
                elapsed = duration;
            }

            float t = elapsed / duration;

            var targetPosition = Vector3.Lerp(from, to, t);
            // period counts half waves. A period of 2 gives one full cycle and ends back at
            // to.y.
            targetPosition.y += Mathf.Sin(Mathf.PI * period * t) * amplitude;

            if (local)
            {
                target.localPosition = targetPosition;
            }
            else
            {
                target.position = targetPosition;
            }

            yield return null;
        }
    }
}
