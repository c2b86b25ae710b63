/*
 * When a collider carrying an audio sensor enters this trigger and that sensor can detect it, this
 * notifies the sensor.
 */
using UnityEngine;

public class EntitySenseTrigger_Audio : EntitySenseTrigger
{
    void OnTriggerEnter(Collider otherCollider)
    {
        var audioDetector = otherCollider.GetComponent<EntitySensor_Audio>();
        if (audioDetector == null) return;
        if (audioDetector.CanDetect(this) == false) return;

        audioDetector.OnDetected(this);
    }
}
