/*
 * Abstract base that only holds a source transform and a sensing radius for derived triggers, with
 * no behaviour of its own.
 */
using UnityEngine;

public abstract class EntitySenseTrigger : MonoBehaviour
{
    public Transform source;
    public float sourceRadius;
}
