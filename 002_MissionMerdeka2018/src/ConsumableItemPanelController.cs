/// <summary>
/// Refreshes the store's currency display whenever a consumable is bought. It subscribes to the
/// static purchase event on Start and unsubscribes on destroy, so the static event keeps no handler
/// from a destroyed panel.
/// </summary>
public class ConsumableItemPanelController : StorePanelController<ItemDefinition>
{
    protected override void Start()
    {
        base.Start();
        ConsumableItemDetailsPanelController.ItemPurchasedEvent += OnItemPurchased;
    }

    void OnDestroy()
    {
        ConsumableItemDetailsPanelController.ItemPurchasedEvent -= OnItemPurchased;
    }

    private void OnItemPurchased()
    {
        storeCurrencyPanelController.UpdateCurrencyDisplay();
    }
}
