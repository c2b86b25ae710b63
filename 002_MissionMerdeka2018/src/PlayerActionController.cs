/*
 * Links a player's gadget slots to the saved PlayerStatsData for its character. Awake re-equips
 * each saved gadget by slot index after the base setup, and the equip and remove hooks write
 * changes back into that data. With shouldApplySavedStats off, saved data is neither read nor
 * written.
 */
using UnityEngine;

public class PlayerActionController : EntityActionController 
{
	#region Inspector Variables
	public PlayerEntity playerEntity;
	public bool shouldApplySavedStats = true;
	#endregion
	
	#region Unity Methods
	protected override void Awake()
	{
		base.Awake();
		
		// Load the saved stats only if this should be saved
		if(shouldApplySavedStats)
		{
			GameData gameData = GameDataManager.gameData;
			if(gameData != null)
			{
				PlayerStatsData playerStatsData = gameData.GetPlayerStatsData(playerEntity.characterId);
				// Saved entry i is equipped into slot i, so the saved order becomes the slot
				// order.
				for(int i = 0; i < playerStatsData.equippedGadgets.Length; ++i)
				{
					EquipGadget(playerStatsData.equippedGadgets[i], i);
				}
			}
		}
	}
	#endregion
	
	#region Entity Controller Methods
	public override string GetInputControllerId()
	{
		return playerEntity.controllerId;
	}

	#endregion
	
	#region Action Controller Methods
	protected override void OnGadgetEquipped(GadgetId gadgetId, int index)
	{
		base.OnGadgetEquipped(gadgetId, index);
		
		// Save the equipped gadget
		if(shouldApplySavedStats)
		{
			GameData gameData = GameDataManager.gameData;
			if(gameData != null)
			{
				PlayerStatsData playerStatsData = gameData.GetPlayerStatsData(playerEntity.characterId);
				playerStatsData.equippedGadgets[index] = gadgetId;
			}
		}
	}
	
	protected override void OnGadgetRemoved(int index)
	{
		base.OnGadgetRemoved(index);
		
		// Save the equipped gadget
		if(shouldApplySavedStats)
		{
			GameData gameData = GameDataManager.gameData;
			if(gameData != null)
			{
				PlayerStatsData playerStatsData = gameData.GetPlayerStatsData(playerEntity.characterId);
				// An emptied slot is stored as GadgetId.Undefined; index goes straight into the
				// saved array.
				playerStatsData.equippedGadgets[index] = GadgetId.Undefined;
			}
		}
	}
	#endregion
}
