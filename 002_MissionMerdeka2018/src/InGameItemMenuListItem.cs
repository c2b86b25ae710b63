/*
 * List entry for one inventory item. It loads the item's definition, description and in-game
 * object by id before the base initialization runs. Using it takes one unit out of the player's
 * inventory, flashes the entry, triggers the item object's effect and refreshes name, quantity and
 * icon. Use does nothing when the quantity is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameItemMenuListItem : StoreListItem<InventoryEntry> 
{
	public Text textInventoryQuantity;

	public ItemDefinition itemDefinition { get; private set; }
	public InGameItemObject itemObject { get; private set; }

	private ItemDescription itemDescription;

	public override void Initialize(InventoryEntry data)
	{
		itemDefinition = ItemDataManager.LoadItemDefinition(data.itemId);
		itemDescription = ItemDataManager.LoadItemDescription(data.itemId);
		itemObject = ItemDataManager.LoadItemObject(data.itemId);
		base.Initialize(data);
	}

	public override void UpdateContent()
	{
		base.UpdateContent();
		textName.text = itemDescription.name;
		textInventoryQuantity.text = data.quantity.ToString();
		icon.sprite = ItemDataManager.LoadItemIcon(itemDefinition);
	}

	public bool CanUse()
	{
		if (data.quantity <= 0)
		{
			return false;
		}
		return true;
	}

	public void Use()
	{
		if (!CanUse())
			return;
		
		GameDataManager.gameData.playerInventory.RemoveItem(data.itemId, 1);
		GlowFlash();
		itemObject.Use();
		UpdateContent();
	}
}
