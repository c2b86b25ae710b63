using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Force set target y the same value of transform.position.y
    /// then call Transform.LookAt(Vector3)
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="position"></param>
    public static void LookAtPlanar(this Transform transform, Vector3 position)
    {
        // Flattening the target height keeps the rotation to a turn about the vertical axis.
        position.y = transform.position.y;
        transform.LookAt(position);
    }
}
