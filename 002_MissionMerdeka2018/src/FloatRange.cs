using System;

/// <summary>
/// A range of floats; read as a float it gives a random value in the range.
/// </summary>
[Serializable]
public struct FloatRange
{
    public float min;
    public float max;

    public FloatRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public static implicit operator float(FloatRange range)
    {
        return UnityEngine.Random.Range(range.min, range.max);
    }
}
