/* 
 * Purpose: Activates the equiped Lollipop gadget for Steve
 */

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lollipop gadget, it activates the charge attack of Steve and will stick to the targeted enemy.
/// </summary>
public class LollipopGadget : ChargeProjectileGadget
{
	protected override Projectile FireProjectile()
	{
		Projectile projectile = base.FireProjectile();

		// Targets are only passed on when the spawned projectile is a LollipopStick.
		LollipopStick lollipopStick = projectile as LollipopStick;

		if ( lollipopStick != null )
		{
			List<Transform> targets = new List<Transform>();

			List<Transform> legalTargets = playerActionController.equippedWeapon.targetDetector.detectedTargets;
			foreach ( Transform target in legalTargets )
			{
				// The nearest target is left out because it is the main target; the stick gets
				// every other detected target.
				if ( target != playerActionController.equippedWeapon.nearestTarget )
				{
					targets.Add( target );
				}
			}

			lollipopStick.SetTargets( targets );
		}

		return projectile;
	}
}
