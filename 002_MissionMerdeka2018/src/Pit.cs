/*
 * In a started game, a trigger that sends a player whose hp is above playerDamage back to respawn,
 * passing playerDamage along. Any other entity, or a player with playerDamage hp or less, gets
 * OnEnterPit.
 */
using UnityEngine;

public class Pit : MonoBehaviour
{
    public int playerDamage = 2;

    private void OnTriggerEnter(Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();

        if (entity != null)
        {
            // With playerDamage 2, a player at 3 hp respawns, while a player at 2 hp goes to
            // OnEnterPit.
            if (GameManager.instance.gameState == GameState.Started && entity is PlayerEntity && entity.hp > playerDamage)
            {
                PlayerEntity player = (entity as PlayerEntity);
                player.Vanish();
                PlayerCharactersManager.instance.RespawnPlayer(player, playerDamage);
            }
            else
            {
                entity.OnEnterPit();
            }
        }
    }
}
