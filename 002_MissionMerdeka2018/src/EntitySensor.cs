/*
 * Base sensor in which subclasses decide through CanDetect what they perceive, and OnDetected
 * forwards each detection to DetectedEvent subscribers.
 */
using System;
using UnityEngine;

public abstract class EntitySensor : MonoBehaviour
{
    public event Action<EntitySenseTrigger> DetectedEvent;

    public abstract bool CanDetect(EntitySenseTrigger senseTrigger);
    
    public virtual void OnDetected(EntitySenseTrigger senseTrigger)
    {
        DetectedEvent?.Invoke(senseTrigger);
    }
}
