using System;

/// <summary>
/// A range of ints, both ends included; read as an int it gives a random value in the range,
/// e.g. 2 to 5 gives 2, 3, 4 or 5.
/// </summary>
[Serializable]
public struct IntRange
{
    public int min;
    public int max;

    public IntRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    public static implicit operator int(IntRange range)
    {
        return UnityEngine.Random.Range(range.min, range.max + 1);
    }
}
