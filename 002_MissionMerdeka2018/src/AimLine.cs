using UnityEngine;

/// <summary>
/// A line drawn from this object along its forward axis, aimDistance long. With
/// shouldDetectDistance it stops at the first obstacle (detectedDistance); with
/// useVerticalDetector it points at detectedDirection, the position of a target found by a
/// VerticalEnemyDetector.
/// </summary>
public class AimLine : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public float aimDistance = 10f;
    public LayerMask obstacleLayers = -1;
    public bool shouldDetectDistance;
    public bool useVerticalDetector;
    public Vector3 detectedDirection;

    public float detectedDistance { get; private set; }

    private void Awake()
    {
        if (lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }
    }

    public void UpdateAimLine()
    {
        Vector3 origin = transform.position;
        Vector3 direction = transform.forward;

        if (useVerticalDetector)
        {
            Vector3 toTarget = detectedDirection - origin;
            if (toTarget.sqrMagnitude > 0f)
            {
                direction = toTarget.normalized;
            }
        }

        detectedDistance = aimDistance;

        RaycastHit hit;
        if (shouldDetectDistance && Physics.Raycast(origin, direction, out hit, aimDistance, obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            detectedDistance = hit.distance;
        }

        if (lineRenderer != null)
        {
            lineRenderer.positionCount = 2;
            if (lineRenderer.useWorldSpace)
            {
                lineRenderer.SetPosition(0, origin);
                lineRenderer.SetPosition(1, origin + direction * detectedDistance);
            }
            else
            {
                lineRenderer.SetPosition(0, Vector3.zero);
                lineRenderer.SetPosition(1, transform.InverseTransformDirection(direction) * detectedDistance);
            }
        }
    }
}
