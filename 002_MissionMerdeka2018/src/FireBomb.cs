/*
 * Counts and broadcasts each FireBomb use at Start, and passes the bomb's owner on to any
 * ExplosionObject on its destruction effect.
 */
using UnityEngine;

public class FireBomb : Projectile
{
	protected override void Start ()
	{
		base.Start ();
	
		GameDataManager.gameData.gameStatistics.usageCount_FireBomb++;

		Messenger.Broadcast ("UseGadget", GadgetId.FireBomb);
	}

	protected override Transform ShowDestructionEffect ()
	{
		var effect = base.ShowDestructionEffect ();
		if (effect != null) {
			var explosion = effect.GetComponent<ExplosionObject> ();
			if (explosion != null) {
				explosion.ownerEntity = ownerEntity;
			}
		}
		return effect;
	}
}
