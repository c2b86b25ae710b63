/*
 * A defender with fire bomb and lightning ball gadgets. When energy is above 30 percent of max,
 * ChooseProbability gets both gadget weights and the remainder. A result of 0 or 1 presses that
 * secondary button; otherwise, or with low energy, it attacks normally.
 */
using UnityEngine;

namespace MissionMerdeka2018
{
	public class NPCDefender_Alicia : NPCDefenderBehaviour
	{
		public float minEnergyPercentToUseGadget = 0.3f;
		public float fireBombShootProbability = 0.3f;
		public float lightningBallShootProbability = 0.3f;

		protected override void Start ()
		{
			base.Start();

			playerActionController.EquipGadget(GadgetId.FireBomb, 0);
			playerActionController.EquipGadget(GadgetId.LightningBall, 1);
		}

		protected override void InputAttackCommand ()
		{
			if (playerEntity.energy > playerEntity.energyMax * minEnergyPercentToUseGadget)
			{
				var buttonId = RandomHelper.ChooseProbability(fireBombShootProbability, lightningBallShootProbability, 1f - (fireBombShootProbability + lightningBallShootProbability));

				if (buttonId <= 1)
				{
					playerActionController.OnSecondaryActionButtonDown(buttonId);
					playerActionController.OnSecondaryActionButtonUp(buttonId);
					return;
				}
			}

			base.InputAttackCommand();
		}
	}
}
