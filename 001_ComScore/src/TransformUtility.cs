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
        // x advances by the straight-line distance from 'from' to 'to', and y oscillates around
        // from.y. The direction and height of 'to' are not used, and z is set to 0. A duration of
        // zero or less never enters the loop.
        float elapsed = 0;

        var from = local ? target.localPosition : target.position;
        var distance = Vector3.Distance(from, to);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            // Clamping makes the last frame land exactly at t = 1, so x ends at from.x + distance.
            if (elapsed > duration)
            {
                elapsed = duration;
            }

            float t = elapsed / duration;

            var targetPosition = new Vector3();
            targetPosition.x = from.x + (distance * t);
            // period counts half waves. A period of 2 gives one full cycle and ends back at
            // from.y.
            targetPosition.y = from.y + Mathf.Sin(Mathf.PI * period * t) * amplitude;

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
