/*
 * Heals every live player character, either by a fixed amount or by a fraction of that character's
 * hpMax. It also spawns an optional effect on each healed player.
 */
using UnityEngine;

public class InGameItem_HPRecovery : InGameItemObject {

    public enum AmountType {
        Absolute,
        Percent
    }

    public AmountType recoveryAmountType;
    public float recoveryAmount;
    public Transform itemEffectPrefab;

    public override void UseItem() {

        var liveyCharacters = Singleton<PlayerCharactersManager>.instance.players;
        for (int i = 0; i < liveyCharacters.Count; i++) {

            PlayerEntity playerEntity = liveyCharacters[i];
            if (playerEntity == null || playerEntity.isDestroyed) continue;

            int hpRecovered = 0;
            if (this.recoveryAmountType == AmountType.Absolute) {
                // The cast truncates, so 12.7 gives 12 HP.
                hpRecovered = (int) this.recoveryAmount;
            } else if (this.recoveryAmountType == AmountType.Percent) {
                // In Percent mode, recoveryAmount is a fraction: hpMax 150 at 0.25 gives 37.5,
                // which rounds to 38.
                hpRecovered = Mathf.RoundToInt(playerEntity.hpMax * this.recoveryAmount);
            }

            playerEntity.hp += hpRecovered;

            if (itemEffectPrefab != null) {
                ObjectPool.Spawn(itemEffectPrefab, playerEntity.transform.position);
            }
        }
    }
}
