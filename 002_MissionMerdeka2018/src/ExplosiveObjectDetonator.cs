/*
 * Detonates any explosible object whose collider enters this object's trigger.
 */
using UnityEngine;

public class ExplosiveObjectDetonator : MonoBehaviour
{
    private void OnTriggerEnter(Collider otherCollider)
    {
        IExplosible explosible = otherCollider.GetComponent<IExplosible>();
        if (explosible != null)
        {
            explosible.Explode();
        }
    }
}
