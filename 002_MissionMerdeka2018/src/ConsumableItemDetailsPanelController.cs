/*
 * Shows the chosen consumable's icon, price, name, description and owned count, and lets the
 * player buy one unit at a time. UpdateDetails refreshes the panel from the selected list item and
 * uses CanBuy to enable or disable the buy button. Buy deducts the price and adds one unit to the
 * inventory. It then refreshes the list item and this panel, raises ItemPurchasedEvent so
 * listeners can redraw the currency, and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConsumableItemDetailsPanelController : StoreItemDetailsPanelController<ItemDefinition>
{
    public Image icon;
    public Text textName;
    public Text textPrice;
    public Text textDescription;
    public Text textStock;
    public Button buttonBuy;

    public static event Action ItemPurchasedEvent;

    public override void UpdateDetails(StoreListItem<ItemDefinition> listItem)
    {
        base.UpdateDetails(listItem);
        ItemDefinition itemDefinition = listItem.data;
        ItemDescription itemDescription = ItemDataManager.LoadItemDescription(itemDefinition.id);

        icon.sprite = listItem.icon.sprite;
        textPrice.text = GameData.GetFormattedCurrencyWithUnit(itemDefinition.purchasePrice);
        textName.text = itemDescription.name;
        textDescription.text = itemDescription.description;

        InventoryEntry itemEntry = GameDataManager.gameData.playerInventory.GetItem(itemDefinition.id);
        // A consumable that was never bought has no inventory entry, so a null entry shows as a
        // stock of zero.
        int quantity = itemEntry == null ? 0 : itemEntry.quantity;
        textStock.text = quantity.ToString();

        buttonBuy.interactable = CanBuy(itemDefinition);
    }

    private bool CanBuy(ItemDefinition itemDefinition)
    {
        if (!itemDefinition.isPurchasable)
        {
            return false;
        }

        // The currency is compared as an int, so a price of 100 against 99 currency disables the
        // button.
        if ((int)GameDataManager.gameData.currency < itemDefinition.purchasePrice)
        {
            return false;
        }

        return true;
    }

    public void Buy()
    {
        // Buy does not call CanBuy itself, so it must only be reached while the button that
        // UpdateDetails enabled is clickable.
        GameDataManager.gameData.SubstractCurrency(selectedListItem.data.purchasePrice);
        GameDataManager.gameData.playerInventory.AddItem(selectedListItem.data.id, 1);

        // These refreshes run after the inventory change, so the stock text shows the new count.
        // The buy button turns off once the remaining currency falls below the price.
        selectedListItem.UpdateContent();
        UpdateDetails(selectedListItem);
        selectedListItem.GlowFlash();

        if (ItemPurchasedEvent != null)
        {
            ItemPurchasedEvent();
        }

        GameDataManager.Save();
    }
}
