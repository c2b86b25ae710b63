/*
 * Finds the nearest valid target around the owner. An overlap sphere gathers colliders on
 * targetLayers. Each one is skipped if it is the owner, fails the overridable IsValidTarget, lies
 * outside targetRangeAngle of the owner's forward, or is blocked by obstacles. Survivors go into
 * detectedTargets, and the closest by squared distance becomes nearestTarget.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTargetDetector : MonoBehaviour
{
    public Entity ownerEntity;

    public LayerMask targetLayers;

    public LayerMask obstacleLayers;

    public float targetDetectionRadius = 9;

    public float targetRangeAngle = 120f;

    public float lineOfSightRadius = 0.5f;

    protected List<Transform> _detectedTargets = new List<Transform>();

    public Transform nearestTarget { get; protected set; }

    public List<Transform> detectedTargets
    {
        get => _detectedTargets;
        protected set => _detectedTargets = value;
    }

    /// <summary>
    /// Casts a sphere of lineOfSightRadius both ways between detector and target against
    /// obstacleLayers, ignoring triggers. Sight is blocked if the outward cast hits anything other
    /// than the target, or the return cast hits anything other than the owner.
    /// </summary>
    protected bool IsInLineOfSight(Transform target)
    {
        RaycastHit rayHit;

        Vector3 vectorAB = target.position - transform.position;

        if (Physics.SphereCast(transform.position, lineOfSightRadius, vectorAB, out rayHit, vectorAB.magnitude,
            obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            if (rayHit.collider.transform != target)
            {
                return false;
            }
        }

        if (Physics.SphereCast(target.position, lineOfSightRadius, -vectorAB, out rayHit, vectorAB.magnitude,
            obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            if (rayHit.collider.transform != ownerEntity.transform)
            {
                return false;
            }
        }

        return true;
    }

    public Transform FindNearestTarget()
    {
        // The list is reused, so its contents change on every call.
        detectedTargets.Clear();

        Collider[] colliders =
            Physics.OverlapSphere(ownerEntity.transform.position, targetDetectionRadius, targetLayers);

        if (colliders == null || colliders.Length == 0)
        {
            return null;
        }

        nearestTarget = null;
        float nearestDistanceSqr = Mathf.Infinity;

        for (int i = 0; i < colliders.Length; i++)
        {
            Transform target = colliders[i].transform;

            if (target == ownerEntity.transform)
            {
                continue;
            }

            if (!IsValidTarget(target))
            {
                continue;
            }

            Vector3 vectorToTarget = target.position - ownerEntity.transform.position;

            // Vector3.Angle is unsigned, from 0 to 180, so the default 120 accepts targets up to
            // 120 degrees on either side of forward.
            float angleSigned = Vector3.Angle(vectorToTarget, ownerEntity.transform.forward);

            if (angleSigned > targetRangeAngle)
            {
                continue;
            }

            if (!IsInLineOfSight(target))
            {
                continue;
            }

            detectedTargets.Add(target);

            // Squared lengths order the same as distances without needing a square root.
            float distanceSqr = vectorToTarget.sqrMagnitude;

            if (distanceSqr < nearestDistanceSqr)
            {
                nearestDistanceSqr = distanceSqr;
                nearestTarget = target;
            }
        }

        return nearestTarget;
    }

    /// <summary>
    /// The base accepts every target; subclasses narrow it.
    /// </summary>
    public virtual bool IsValidTarget(Transform target)
    {
        return true;
    }
}
