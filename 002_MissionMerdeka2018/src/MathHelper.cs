using UnityEngine;

public static class MathHelper
{
    /// <summary>
    /// Where value lies between min and max, from 0 to 1 (clamped); min may be above max.
    /// </summary>
    public static float Map01(float value, float min, float max)
    {
        return Mathf.InverseLerp(min, max, value);
    }

    /// <summary>
    /// Maps value from the input range onto the output range linearly, clamped to the output
    /// range; e.g. 0.5 from 0..1 onto 0.2..1 gives 0.6.
    /// </summary>
    public static float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        return Mathf.Lerp(outMin, outMax, Map01(value, inMin, inMax));
    }

    /// <summary>
    /// Wraps value into [min, max): with -6..6, 7 gives -5.
    /// </summary>
    public static float Wrap(float value, float min, float max)
    {
        float range = max - min;
        if (range <= 0f)
        {
            return min;
        }
        return min + Mathf.Repeat(value - min, range);
    }
}
