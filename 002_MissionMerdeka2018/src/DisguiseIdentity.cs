/*
 * Sits on a disguise PlayerEntity and keeps the hidden original entity on top of it. Start caches
 * the owner entity. Each Update copies the owner's position and rotation onto the original, so a
 * revert brings the original back exactly where the disguise stood. RevertToOriginalEntity spawns
 * an optional effect and asks PlayerCharactersManager to swap the owner for the original.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerEntity))]
public class DisguiseIdentity : MonoBehaviour {
    
    public EntityTag fakeEntityTag;
    public bool isExposed { get; set; }

    public PlayerEntity originalPlayerEntity;

    public Transform revertEffectPrefab;

    PlayerEntity ownerEntity;
    Transform ownerEntityTransform;

    void Start() {
        this.ownerEntity = this.GetComponent<PlayerEntity>();
        this.ownerEntityTransform = this.ownerEntity.transform;

    }

    void Update() {
        Transform originalEntityTransform = this.originalPlayerEntity.transform;

        originalEntityTransform.position = this.ownerEntityTransform.position;
        originalEntityTransform.rotation = this.ownerEntityTransform.rotation;
    }

    public void RevertToOriginalEntity() {
        // ownerEntity is only set in Start, so calling this before Start has run does nothing.
        if (this.originalPlayerEntity == null || this.ownerEntity == null) return;

        if (this.revertEffectPrefab != null) {
            ObjectPool.Spawn(this.revertEffectPrefab, this.transform.position);
        }

        Singleton<PlayerCharactersManager>.instance.SwapEntity(this.ownerEntity, this.originalPlayerEntity, true);
    }

}
