/*
 * Spawns a helper near the selected player, offset by spawnPositionOffset, and makes it a helper
 * by adding a BecomeHelper component tied to that player. It can run when enabled if
 * activateOnEnable is set. An optional effect spawns where the helper stands.
 */
using UnityEngine;

/*
Script description: controls the "Call Helper" item
*/

public class InGameItem_SummonHelper : InGameItemObject {

	public Transform spawnEffectPrefab;
    public Transform helperPrefab;
	public Vector3 spawnPositionOffset;
    public bool activateOnEnable;

    /// <summary>
    /// Holds the most recent helper spawned by this item. Each use replaces it.
    /// </summary>
    private Transform helper;

    private void OnEnable() {
        if (this.activateOnEnable) {
            this.UseItem();
        }
    }

    public override void UseItem() {

        PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        if (playerEntity == null || playerEntity.isDestroyed) return;

        if (this.helperPrefab != null) {
            helper = ObjectPool.Spawn(this.helperPrefab, playerEntity.transform.position + spawnPositionOffset);

            // add behaviour to helper upon call
            helper.gameObject.AddComponent<BecomeHelper>().Initialize(playerEntity);

            // ===============
            // SPAWN POINT LOG
            Debug.Log(playerEntity.transform.position + " playerLocation");
            // ===============
        }

        if (this.spawnEffectPrefab != null)
        {
			// The effect spawns at the helper's position, not the player's, so it includes the
			// offset.
			ObjectPool.Spawn(this.spawnEffectPrefab, helper.transform.position);
        }
    }
}
