/*
 * Clears the target particle system's existing particles each time this object is enabled.
 */
using UnityEngine;

public class ResetWorldParticlesOnEnable : MonoBehaviour
{
    public ParticleSystem target;

    void OnEnable()
    {
        target.Clear();
    }
}
