using UnityEngine;

/// <summary>
/// Keeps its particle stream pointed at target, so the particles flow toward it.
/// </summary>
public class ParticleAttractor : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        if (target != null && target.position != transform.position)
        {
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
        }
    }
}
