/*
 * Model variant holding the shield barrier and shield-crash parts. Initialize gives the barrier
 * the owner's tag and makes the crash damage trigger belong to the owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class CodeSoldierModel_Shield : EntityModel
{
    public Barrier shieldBarrier;
    public GameObject shieldCrashEffectGroup;
    public DamageTrigger shieldCrashDamageTrigger;
    public GameObject shieldCrashStandbyEffect;
    public Transform shieldCrashAimIndicator;

    public override void Initialize(Entity ownerEntity)
    {
        shieldBarrier.entityTag = ownerEntity.entityTag;

        shieldCrashDamageTrigger.ownerEntity = ownerEntity;
        // A fresh list replaces any earlier ignore list, so only the owner's tag is ignored after
        // each Initialize.
        shieldCrashDamageTrigger.ignoreEntityTags = new List<EntityTag>();
        shieldCrashDamageTrigger.ignoreEntityTags.Add(ownerEntity.entityTag);
    }
}
