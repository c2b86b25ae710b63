/*
 * Fills a consumable list entry with its localized name, formatted purchase price and icon, after
 * the base class has refreshed the shared content.
 */
using UnityEngine.UI;

public class ConsumableItemListItem : StoreListItem<ItemDefinition>
{
    public Text textPrice;

    public override void UpdateContent()
    {
        base.UpdateContent();
        ItemDescription itemDescription = ItemDataManager.LoadItemDescription(data.id);
        textName.text = itemDescription.name;
        textPrice.text = GameData.GetFormattedCurrencyWithUnit(data.purchasePrice);
        icon.sprite = ItemDataManager.LoadItemIcon(data);
    }
}
