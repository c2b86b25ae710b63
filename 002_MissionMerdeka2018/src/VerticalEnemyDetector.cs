/*
 * Stretches this trigger volume along local z to the aim line's distance and passes the first
 * collider on a target layer to the aim line. The aim line uses that target's position while one
 * is held, and is released when that collider leaves or this object is disabled.
 */
using UnityEngine;

public class VerticalEnemyDetector : MonoBehaviour
{
    public AimLine aimLine;
    public LayerMask targetLayers = -1;

    public Transform target { get; set; }

    void OnEnable()
    {
        OnLengthChanged();
    }

    void OnDisable()
    {
        SetTarget(null);
    }

    void OnLengthChanged()
    {
        var length = aimLine.aimDistance;

        var scale = transform.localScale;
        scale.z = length;
        transform.localScale = scale;

        var localPos = transform.localPosition;
        // For a volume centred on its pivot, a length of 6 puts the centre at z 3, so it spans z 0
        // to 6.
        localPos.z = length / 2;
        transform.localPosition = localPos;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only one target is held at a time; others that enter are ignored until it leaves.
        if (target != null)
            return;

        var layer = other.gameObject.layer;

        if (LayerHelper.ContainsLayer(targetLayers, layer))
        {
            SetTarget(other.gameObject.transform);
        }
    }

    void OnTriggerExit(Collider other)
    {
        var o = other.transform;

        if (target == o)
        {
            SetTarget(null);
        }
    }

    void SetTarget(Transform currentTarget)
    {
        target = currentTarget;
        if (target != null)
        {
            aimLine.useVerticalDetector = true;
            // The position is stored once on entry and does not follow the target as it moves.
            aimLine.detectedDirection = target.position;
        }
        else
        {
            aimLine.useVerticalDetector = false;
        }
    }
}
