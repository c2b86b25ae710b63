/*
 * Acts on the currently selected player only, and does nothing if that player is missing or
 * destroyed. It can run when enabled if activateOnEnable is set. It spawns an optional destruction
 * effect and a materialization object at the player. The materialization is parented to the
 * player, so it follows the player's movement.
 */
using UnityEngine;

/*
Script description: controls the"Offensive Support" item
*/

public class InGameItem_OffensiveSupport : InGameItemObject {
    public Transform destructionEffectPrefab;
    public Transform materializationPrefab;
    public bool activateOnEnable;

    private void OnEnable() {
        if (this.activateOnEnable) {
            this.UseItem();
        }
    }

    public override void UseItem() {
        
        PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        if (playerEntity == null || playerEntity.isDestroyed) return;

        if (this.destructionEffectPrefab != null) {
            ObjectPool.Spawn(this.destructionEffectPrefab, playerEntity.transform.position);
        }

        if (this.materializationPrefab != null) {
            Transform materialization = ObjectPool.Spawn(this.materializationPrefab, playerEntity.transform.position);
            // Parenting after spawn makes the object follow the player from then on.
            materialization.SetParent(playerEntity.transform);
        }
    }
}
