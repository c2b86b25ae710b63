/*
 * Clears the destruction effect prefab on every Props object that enters this trigger.
 */
using UnityEngine;

public class ExplosionRemover : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var props = other.GetComponent<Props>();
        if (props != null)
        {
            props.destructionEffectPrefab = null;
        }
    }
}
