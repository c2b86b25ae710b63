/*
 * Base class for components that supply one float on request, with a configurable fallback value.
 */
using UnityEngine;

public abstract class FloatGetter : MonoBehaviour
{
    public float failSafeValue;
    public abstract float GetFloat();
}
