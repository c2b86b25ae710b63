/*
 * An entity the player picks up by entering its trigger; by default, collecting it just kills it.
 */
using UnityEngine;

public class Collectible : Entity
{
    void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null)
        {
            Collect();
        }
    }

    protected virtual void Collect()
    {
        Kill();
    }
}
