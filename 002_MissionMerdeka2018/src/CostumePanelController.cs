/*
 * Keeps the costume store in step with the details panel. A purchase refreshes the currency
 * display, and an equip refreshes every list item, so the equipped marker moves to the new
 * costume. Subscriptions made on Start are removed on destroy.
 */
using UnityEngine;

public class CostumePanelController : StorePanelController<ItemDefinition>
{
    protected override void Start()
    {
        base.Start();
        CostumeDetailsPanelController.ItemPurchasedEvent += OnItemPurchased;
        CostumeDetailsPanelController.ItemEquippedEvent += OnItemEquipped;
    }

    void OnDestroy()
    {
        CostumeDetailsPanelController.ItemPurchasedEvent -= OnItemPurchased;
        CostumeDetailsPanelController.ItemEquippedEvent -= OnItemEquipped;
    }

    private void OnItemPurchased()
    {
        storeCurrencyPanelController.UpdateCurrencyDisplay();
    }

    private void OnItemEquipped()
    {
        itemListController.UpdateListItemsContent();
    }
}
