/*
 * A projectile that counts and broadcasts its use at Start. After the normal trigger handling, it
 * charges any ElectricPowerSource it touches by electricPower.
 */
using UnityEngine;

public class LightningBall : Projectile
{
	public float electricPower = 1;

	protected override void Start ()
	{
		base.Start ();
	
		GameDataManager.gameData.gameStatistics.usageCount_LightningBall++;
		Messenger.Broadcast ("UseGadget", GadgetId.LightningBall);
	}

	protected override void OnTriggerEnter (Collider otherCollider)
	{
		base.OnTriggerEnter (otherCollider);

		var electricPowerSource = otherCollider.GetComponent<ElectricPowerSource> ();
		if (electricPowerSource != null) {
			electricPowerSource.Charge (electricPower);
		}
	}
}
