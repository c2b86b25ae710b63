/*
 * Store list entry for a costume, showing its name, an equipped marker, a lock marker and, only
 * when the costume can be bought, its price. UpdateContent derives these states from the inventory
 * and the selected character's equipment. The property setters switch each marker on or off
 * together with its flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumeListItem : StoreListItem<ItemDefinition>
{
    public GameObject iconEquipped;
    public GameObject iconLocked;
    public Text textPrice;

    private bool _isEquipped;
    public bool isEquipped
    {
        get { return _isEquipped; }
        // Only UpdateContent sets this flag, and setting it also toggles the equipped icon.
        private set
        {
            _isEquipped = value;
            iconEquipped.SetActive(_isEquipped);
        }
    }

    private bool _isLocked;
    public bool isLocked
    {
        get { return _isLocked; }
        private set
        {
            _isLocked = value;
            iconLocked.SetActive(_isLocked);
        }
    }

    public override void UpdateContent()
    {
        base.UpdateContent();
        ItemDescription itemDescription = ItemDataManager.LoadItemDescription(data.id);
        textName.text = itemDescription.name;

        CharacterId currentPlayerId = StorePlayerSelectionPanelController.instance.selectedPlayerId;
        string costumeId = data.id;

        InventoryEntry itemEntry = GameDataManager.gameData.playerInventory.GetItem(data.id);
        bool ownsItem = itemEntry != null && itemEntry.quantity > 0;

        isEquipped = GameDataManager.gameData.playerEquipments.IsEquip(currentPlayerId, costumeId);

        // Owning the costume overrides the definition's locked flag; an unowned costume takes the
        // flag from its definition.
        if (ownsItem)
        {
            isLocked = false;
        }
        else
        {
            isLocked = data.isLocked;
        }

        // The price shows only for a costume that is neither owned nor locked; in every other case
        // it is hidden.
        if (!ownsItem && !isLocked)
        {
            textPrice.gameObject.SetActive(true);
            textPrice.text = GameData.GetFormattedCurrencyWithUnit(data.purchasePrice);
        }
        else
        {
            textPrice.gameObject.SetActive(false);
        }
    }
}
