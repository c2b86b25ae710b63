/*
 * A flag that ignores damage unless the game has started and is not paused. When killed, it runs
 * the base kill handling, then ends the game with revive disabled.
 */
using UnityEngine;

namespace MissionMerdeka2018
{
	public class FlagEntity : Entity
	{
		public override void ApplyDamage (int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode)
		{
			if (GameManager.instance.gameState != GameState.Started || GameManager.instance.isPaused)
			{
				return;
			}

			base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);
		}

		protected override void OnKilled (Entity attacker)
		{
			base.OnKilled(attacker);

			GameManager.instance.canReviveWhenGameOver = false;
			GameManager.instance.GameOver();
		}
	}
}
