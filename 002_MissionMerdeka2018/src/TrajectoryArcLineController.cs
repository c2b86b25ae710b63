/*
 * Each frame draws a curved line between two transforms by slerping between their offsets from a
 * center point shifted vertically from their midpoint.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TrajectoryArcLineController : MonoBehaviour
{
    public LineRenderer line;
    public Transform startPoint;
    public Transform endPoint;

    public float arcCenterOffset = -1f;
    public int pointCount = 20;

    Vector3[] points;

    private void Start()
    {
        line.positionCount = pointCount;
        line.useWorldSpace = true;

        points = new Vector3[pointCount];
    }

    public void Update()
    {
        if (!startPoint || !endPoint)
        {
            return;
        }

        var P0 = startPoint.position;
        var P2 = endPoint.position;

        var center = (P0 + P2) * 0.5f;
        // With the default -1, the center sits one unit below the midpoint, so the interpolated
        // offsets bend the arc upward.
        center += new Vector3(0f, arcCenterOffset, 0f);

        var vs = (startPoint.position - center);
        var ve = (endPoint.position - center);
        float fracComplete = 0f;
        var P1 = Vector3.zero;
        for (int i = 0; i < pointCount; i++)
        {
            // With 20 points, the fraction steps 0, 1/19 … 1, so the first and last points land
            // exactly on the two ends.
            fracComplete = i / (pointCount - 1f);

            P1 = Vector3.Slerp(vs, ve, fracComplete);

            P1 += center;
            points[i] = P1;
        }

        line.SetPositions(points);
    }
}
