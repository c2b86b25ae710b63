/*
 * Applies the status effect chosen by powerBoostType to every player character that is not
 * destroyed. UseItem maps each enum value to its matching StatusEffect type. ApplyPowerBoostEffect
 * adds that effect through each player's statusEffectController.
 */
using UnityEngine;

/*
Script description: controls the "power boost" item
*/
public class InGameItem_PowerBoost : InGameItemObject {
    
    public PowerBoostType powerBoostType;

    /// <summary>
    /// Each branch passes the effect type as a generic argument. A value with no matching branch
    /// applies nothing, so a new boost type needs its own branch here.
    /// </summary>
    public override void UseItem () {
        if (this.powerBoostType == PowerBoostType.SpeedBoost) {
            this.ApplyPowerBoostEffect<StatusEffect_SpeedBoost>();
        } else if (this.powerBoostType == PowerBoostType.AttackBoost) {
            this.ApplyPowerBoostEffect<StatusEffect_AttackBoost>();
        } else if (this.powerBoostType == PowerBoostType.DefenseBoost) {
            this.ApplyPowerBoostEffect<StatusEffect_DefenseBoost>();
        } else if (this.powerBoostType == PowerBoostType.AttackSpeedBoost) {
            this.ApplyPowerBoostEffect<StatusEffect_AttackSpeedBoost>();
        } else if (this.powerBoostType == PowerBoostType.AttackDefenseBoost) {
            this.ApplyPowerBoostEffect<StatusEffect_AttackDefenseBoost>();
        } else if (this.powerBoostType == PowerBoostType.DefenseSpeedBoost) {
            this.ApplyPowerBoostEffect<StatusEffect_DefenseSpeedBoost>();
        } else if (this.powerBoostType == PowerBoostType.EnergySaver) {
            this.ApplyPowerBoostEffect<StatusEffect_EnergySaver>();
        } else if (this.powerBoostType == PowerBoostType.EnergyUltraSaver) {
            this.ApplyPowerBoostEffect<StatusEffect_EnergyUltraSaver>();
        } else if (this.powerBoostType == PowerBoostType.AttackBoostL) {
            this.ApplyPowerBoostEffect<StatusEffect_AttackBoostL>();
        } else if (this.powerBoostType == PowerBoostType.DefenseBoostL) {
            this.ApplyPowerBoostEffect<StatusEffect_DefenseBoostL>();
        } else if (this.powerBoostType == PowerBoostType.SpeedBoostL) {
            this.ApplyPowerBoostEffect<StatusEffect_SpeedBoostL>();
        }
    }

    /// <summary>
    /// Runs through the manager's players list each time, so every player present at that moment
    /// gets the effect.
    /// </summary>
    private void ApplyPowerBoostEffect<T>() where T : StatusEffect {

        var liveyCharacters = Singleton<PlayerCharactersManager>.instance.players;
        for (int i = 0; i < liveyCharacters.Count; i++) {
            PlayerEntity playerEntity = liveyCharacters[i];
            // Destroyed players are skipped.
            if (playerEntity.isDestroyed) continue;
            playerEntity.statusEffectController.Add<T>();
        }
    }

}
