/*
 * Hammer model whose Initialize binds the smash damage trigger to its owner entity.
 */
using System.Collections.Generic;
using UnityEngine;

public class CodeMercenaryModel_Hammer : EntityModel
{
	public GameObject hammerSmashEffectGroup;
	public DamageTrigger hammerSmashDamageTrigger;
	public GameObject hammerSmashStandbyEffect;
	public Transform hammerSmashAimIndicator;
	public EntityHitboxBinder hitboxBinder;

	public override void Initialize(Entity ownerEntity)
	{
		hammerSmashDamageTrigger.ownerEntity = ownerEntity;
		// A fresh list holding only the owner's tag replaces any earlier one. The smash therefore
		// skips entities with that tag, and repeated calls add no duplicates.
		hammerSmashDamageTrigger.ignoreEntityTags = new List<EntityTag>();
		hammerSmashDamageTrigger.ignoreEntityTags.Add(ownerEntity.entityTag);
	}
}
