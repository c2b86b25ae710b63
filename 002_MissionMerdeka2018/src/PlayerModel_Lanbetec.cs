/*
 * Swaps the attack effects group under attackEffectsGroupContainer for a new one, then rebinds the
 * animator to it.
 */
using UnityEngine;

public class PlayerModel_Lanbetec : PlayerModel
{
	public EntityHitboxBinder hitboxBinder;

	public string attackEffectsGroupName;

	public Transform attackEffectsGroupContainer;

	public Transform currentAttackEffectsGroup;

	public void RebindAttackEffects(Transform newAttackEffectsGroup)
	{
		if (currentAttackEffectsGroup != null)
		{
			// Detached first because Destroy only takes effect at frame end. Without this, the old
			// group would sit beside the renamed new one until then.
			currentAttackEffectsGroup.SetParent(null);
			Object.Destroy(currentAttackEffectsGroup.gameObject);
		}
		newAttackEffectsGroup.SetParent(attackEffectsGroupContainer);
		newAttackEffectsGroup.localPosition = Vector3.zero;
		newAttackEffectsGroup.localRotation = Quaternion.identity;
		newAttackEffectsGroup.localScale = Vector3.one;
		currentAttackEffectsGroup = newAttackEffectsGroup;
		currentAttackEffectsGroup.name = attackEffectsGroupName;
		// Makes the animator resolve its bindings again against the new objects.
		animator.Rebind();
	}
}
