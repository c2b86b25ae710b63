using UnityEngine;

namespace MissionMerdeka2018
{
	/// <summary>
	/// Defender that may raise a force barrier when hurt.
	/// </summary>
	public class NPCDefender_Bakar : NPCDefenderBehaviour
	{
		public float forceBarrierActivationProbability = 0.8f;
		public float minEnergyPercentToActivateForceBarrier = 0.6f;

		protected override void Start ()
		{
			base.Start();

			playerActionController.EquipGadget(GadgetId.ForceBarrier, 0);
			// The barrier is decided on each hurt event rather than in Update.
			playerActionController.playerEntity.HurtEvent += OnPlayerEntityHurt;
		}

		private void OnPlayerEntityHurt (Entity entity, Entity attacker)
		{
			var playerEntity = entity as PlayerEntity;

			// Requires energy above 60% of max by default, and a random roll that must fall below the
			// configured value.
			if (playerEntity != null && playerEntity.energy > playerEntity.energyMax * minEnergyPercentToActivateForceBarrier && Random.value < forceBarrierActivationProbability)
			{
				playerActionController.OnSecondaryActionButtonDown(0);
				playerActionController.OnSecondaryActionButtonUp(0);
			}
		}
	}
}
