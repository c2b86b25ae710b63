/*
 * Heals players standing inside a trigger over time. Players are registered on entry with a zero
 * HP remainder, and the effect plays. On each stay call the matching player's HP and energy rise.
 * Leaving removes the player and stops the effect once the zone is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecoveryZone : MonoBehaviour 
{
    public ParticleSystem recoveryEffect;
    public float hpRecoverRate = 1f;
    public float energyRecoverRate = 1f;

    private List<PlayerEntity> playerEntities = new List<PlayerEntity>();
    /// <summary>
    /// Holds each player's fractional HP that has not yet added up to a whole point.
    /// </summary>
    private Dictionary<PlayerEntity, float> playerHPRecoveryAmountLookup = new Dictionary<PlayerEntity, float>();

    void OnTriggerEnter(Collider otherCollider)
    {
        var playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if(playerEntity != null && playerEntities.Contains(playerEntity) == false)
        {
            playerEntities.Add(playerEntity);
            playerHPRecoveryAmountLookup.Add(playerEntity, 0f);

            recoveryEffect.Play();
        }
    }

    void OnTriggerStay(Collider otherCollider)
    {
        if(playerEntities.Count <= 0)
            return;

        for(int i = 0; i < playerEntities.Count; i++)
        {
            // Clear runtime pointer
            if(playerEntities[i] == null)
            {
                playerHPRecoveryAmountLookup.Remove(playerEntities[i]);
                playerEntities.RemoveAt(i);
                i--;
                continue;
            }

            // Stay runs once per collider, so only the player owning this collider is healed; the
            // others get their own calls.
            if(otherCollider.gameObject == playerEntities[i].gameObject)
            {
                UpdatePlayerRecovery(playerEntities[i]);
                break;
            }
        }
    }

    private void UpdatePlayerRecovery(PlayerEntity playerEntity)
    {
        // entity recover - HP
        playerEntity.energy += energyRecoverRate * Time.deltaTime;
        float amount = playerHPRecoveryAmountLookup[playerEntity];
        amount += hpRecoverRate * Time.deltaTime;
        playerEntity.hp += (int)amount;
        // Example: at rate 1 and 0.02 s frames the amount grows by 0.02, so one HP is added every
        // 50 frames and the remainder carries over.
        amount -= (int)amount;
        playerHPRecoveryAmountLookup[playerEntity] = amount;
    }

    void OnTriggerExit(Collider otherCollider)
    {
        for(int i = 0; i < playerEntities.Count; i++)
        {
            if(otherCollider.gameObject == playerEntities[i].gameObject)
            {
                playerHPRecoveryAmountLookup.Remove(playerEntities[i]);
                playerEntities.RemoveAt(i);
                break;
            }
        }

        // The effect stops only when no tracked player remains.
        if(playerEntities.Count <= 0)
            recoveryEffect.Stop();
    }
}
