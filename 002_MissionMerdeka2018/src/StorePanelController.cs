/*
 * Connects a store screen: the character selector drives the item list, and selection in the list
 * drives the details panel. Start finds the typed list and details components on their assigned
 * objects and subscribes to both events. It then loads the list for whichever character is already
 * selected.
 */
using UnityEngine;

public class StorePanelController<T> : UIViewController where T : class
{
    public StoreCurrencyPanelController storeCurrencyPanelController;
    public StorePlayerSelectionPanelController storePlayerSelectionPanelController;
    public GameObject itemListControllerObject;
    public GameObject detailsPanelControllerObject;

    protected StoreItemListController<T> itemListController;
    protected StoreItemDetailsPanelController<T> detailsPanelController;

    protected virtual void Start()
    {
        itemListController = itemListControllerObject.GetComponent<StoreItemListController<T>>();
        detailsPanelController = detailsPanelControllerObject.GetComponent<StoreItemDetailsPanelController<T>>();
        itemListController.AddListItemSelectedEventHandler(OnListItemSelected);
        storePlayerSelectionPanelController.PlayerSelectedEvent += OnPlayerSelected;
        // Covers a character selected before this Start ran; UpdateList ignores Undefined.
        OnPlayerSelected(storePlayerSelectionPanelController.selectedPlayerId);
    }

    protected void OnPlayerSelected(CharacterId playerId)
    {
        itemListController.UpdateList(playerId);
    }

    protected void OnListItemSelected(StoreListItem<T> listItem)
    {
        detailsPanelController.UpdateDetails(listItem);
    }
}
