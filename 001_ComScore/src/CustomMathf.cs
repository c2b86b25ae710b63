/*
 * Compares floats using a fixed absolute tolerance rather than exact equality.
 */
using UnityEngine;

public static class CustomMathf
{
    public const float Epsilon = 0.0001f;

    public static bool Approximately(float a, float b)
    {
        return Mathf.Abs(a - b) <= Epsilon;
    }
}
