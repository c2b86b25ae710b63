/*
 * A player entity that can be wearing a disguise, found through a DisguiseIdentity on the same
 * object. When it is hurt, it can drop the disguise and pass the hit on to the original entity.
 * When it respawns with no damage, it reverts to the original, and it can reset the original's
 * stats as well.
 */
using UnityEngine;

public class DisguisedPlayerEntity : PlayerEntity {

    DisguiseIdentity disguiseIdentity;

    public bool revertToOriginalEntityOnHurt = true;

    protected override void Start() {
        base.Start();

        this.disguiseIdentity = this.GetComponent<DisguiseIdentity>();
    }

    public bool IsDisguised() {
        // Counts as disguised only while a DisguiseIdentity exists and has not been marked
        // exposed.
        return this.disguiseIdentity != null && !this.disguiseIdentity.isExposed;
    }

	public override void Hurt(Entity attacker, Vector3 hitPosition, bool shouldCancelAction, float hurtDuration) {
        if (this.revertToOriginalEntityOnHurt && this.disguiseIdentity != null) {
            // The swap runs first, and then the same hit parameters go to the original entity, so
            // the damage lands on the character that takes over, not on the disguise.
            this.disguiseIdentity.RevertToOriginalEntity();

            this.disguiseIdentity.originalPlayerEntity.Hurt(attacker, hitPosition, shouldCancelAction, hurtDuration);
        } else {
            base.Hurt(attacker, hitPosition, shouldCancelAction, hurtDuration);
        }
    }

    protected override void OnReadyToActivateWhenRespawning(int respawnDamage, bool resetStats) {
        base.OnReadyToActivateWhenRespawning(respawnDamage, resetStats);

        // Runs after the base respawn logic. A respawnDamage of zero or less ends the disguise,
        // and resetStats carries over to the original entity.
        if (respawnDamage <= 0 && this.disguiseIdentity != null) {
            this.disguiseIdentity.RevertToOriginalEntity();

            if (resetStats) {
                this.disguiseIdentity.originalPlayerEntity.ResetStats();
            }
        }
    }
}
