/*
 * Decides whether this sensor hears an audio trigger by raycasting toward the near edge of the
 * source's radius and checking for blockers on obstacleLayers.
 */
using UnityEngine;

public class EntitySensor_Audio : EntitySensor
{
    /// <summary>
    /// -1 sets every bit, so by default every layer can block.
    /// </summary>
    public LayerMask obstacleLayers = -1;

    public override bool CanDetect(EntitySenseTrigger senseTrigger)
    {
        if (senseTrigger is EntitySenseTrigger_Audio == false)
        {
            return false;
        }

        var direction = senseTrigger.source.position - transform.position;
        direction.y = 0;

        // Aims at the source's rim on the sensor's side. A sensor at the origin, a source at
        // (5,2,0) and a radius of 1 give (4,2,0).
        var target = senseTrigger.source.position -
            (direction.normalized * senseTrigger.sourceRadius);
        
        var isBlockedByObstacle = IsBlockedByObstacle(target);
        return isBlockedByObstacle == false;
    }

    public bool IsBlockedByObstacle(Vector3 targetPosition)
    {
        var direction = targetPosition - transform.position;

        if (Physics.Raycast(transform.position, direction, out var hit, direction.magnitude,
            obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            Debug.Log(hit.collider.name);
            return true;
        }
        
        return false;
    }
}
