using UnityEngine;

public static class ProjectileTrajectoryHelper
{
    /// <summary>
    /// The launch velocity, pitched up by angle degrees, whose ballistic arc under the downward
    /// gravity (a positive magnitude) passes through the target. When the target is too high to
    /// reach at that angle, the speed of a flat throw over the same distance is used.
    /// </summary>
    public static Vector3 CalculateProjectileVelocityWithAngle(float angle, Vector3 startPosition, Vector3 targetPosition, float gravity)
    {
        Vector3 flatOffset = targetPosition - startPosition;
        flatOffset.y = 0f;
        float distance = flatOffset.magnitude;
        float height = targetPosition.y - startPosition.y;

        float radians = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(radians);
        float sin = Mathf.Sin(radians);

        // From height = d*tan(a) - g*d^2 / (2*v^2*cos^2(a)).
        float rise = distance * Mathf.Tan(radians) - height;
        float speed = rise > 0f
            ? Mathf.Sqrt(gravity * distance * distance / (2f * cos * cos * rise))
            : Mathf.Sqrt(gravity * distance);

        Vector3 direction = distance > 0f ? flatOffset / distance : Vector3.zero;
        return direction * (speed * cos) + Vector3.up * (speed * sin);
    }
}
