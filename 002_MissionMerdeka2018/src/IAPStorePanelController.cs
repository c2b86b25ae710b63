/*
 * In-app purchase store view. Selecting a product opens a Yes/No confirmation that starts the
 * purchase. The currency panel updates when the content handler reports bought currency. Sold-out
 * state refreshes after a valid purchase or a finished restore. Show and Close also show and close
 * the currency panel when one is assigned. Restoring purchases shows a loading panel until the
 * restore event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPStorePanelController : UIViewController
{
    public PlayerCronPanelController playerCronPanelController;
    public IAPStoreProductListController productListController;
    public string purhcasePromptMessageFormat;
    public Button buttonRestorePurchase;
    public GameObject restorePurchaseLoadingPanel;

    private bool _isRestoringPurchase;
    public bool isRestoringPurchase
    {
        get
        {
            return _isRestoringPurchase;
        }
        set
        {
            _isRestoringPurchase = value;
            restorePurchaseLoadingPanel.SetActive(_isRestoringPurchase);
        }
    }

    void Start()
    {
        productListController.ListItemSelectedEvent += OnListItemSelected;

        // When a currency panel is assigned, Start needs this handler to be a
        // CustomIAPProductContentHandler, because the result is used with no null check.
        CustomIAPProductContentHandler productContentHandler = IAPManager.instance.productContentHandler as CustomIAPProductContentHandler;

        if (playerCronPanelController != null)
        {
            productContentHandler.CurrencyPurchasedEvent += playerCronPanelController.UpdateCronCount;
        }

        IAPManager.PurchaseCompletedEvent += OnPurchaseCompleted;
        IAPManager.PurchaseRestoredEvent += OnPurchaseRestored;
    }

    void OnDestroy()
    {
        // Unsubscribing is skipped entirely when no manager instance exists.
        if (IAPManager.instance != null)
        {
            IAPManager.PurchaseCompletedEvent -= OnPurchaseCompleted;
            IAPManager.PurchaseRestoredEvent -= OnPurchaseRestored;

            if (playerCronPanelController != null)
            {
                CustomIAPProductContentHandler productContentHandler = IAPManager.instance.productContentHandler as CustomIAPProductContentHandler;
                if (productContentHandler != null)
                {
                    productContentHandler.CurrencyPurchasedEvent -= playerCronPanelController.UpdateCronCount;
                }
            }
        }
    }

    public override void Show()
    {
        base.Show();

        if (playerCronPanelController != null)
        {
            playerCronPanelController.Show();
        }
    }

    public override void Close()
    {
        base.Close();

        if (playerCronPanelController != null)
        {
            playerCronPanelController.Close();
        }
    }

    protected override void ActivateView()
    {
        base.ActivateView();
        // Every activation hides the restore purchase button.
        buttonRestorePurchase.gameObject.SetActive(false);
    }

    public void RestorePurchase()
    {
        // The loading panel stays visible until OnPurchaseRestored clears this flag.
        isRestoringPurchase = true;
        IAPManager.instance.RestorePurchases();
    }

    private void OnListItemSelected(IAPStoreProductListItem listItem)
    {
        // Products whose store metadata has not loaded have no real price yet, so selecting them
        // does nothing.
        if (!listItem.isProductMetadataLoaded)
        {
            return;
        }
        
        // Custom product can provide custom purchase prompt message
        string messageFormat = purhcasePromptMessageFormat;
        if (!string.IsNullOrEmpty(listItem.selectedProductInfo.customPurchasePromptMessageFormat))
        {
            messageFormat = listItem.selectedProductInfo.customPurchasePromptMessageFormat;
        }

        // In the format string, {0} is the product name and {1} is its displayed localized price.
        string message = string.Format(messageFormat, listItem.selectedProductInfo.name, listItem.textProductPrice.text);

        MessageBox.instance.Show(message, MessageBoxButtons.YesNo, (MessageBoxResult result) =>
        {
            if (result == MessageBoxResult.Yes)
            {
                IAPManager.instance.BuyProduct(listItem.selectedProductInfo.productId);
            }
        });
    }

    private void OnPurchaseCompleted(IAPProductInfo productInfo, bool validPurchase)
    {
        // Invalid purchases leave availability unchanged; a valid one refreshes only the matching
        // product's item.
        if (validPurchase)
        {
            productListController.UpdateListItemAvailability(productInfo);
        }
    }

    private void OnPurchaseRestored(bool result)
    {
        // The loading state is cleared whatever the result, and every item is rechecked because
        // any product may have been restored.
        isRestoringPurchase = false;
        productListController.UpdateAllListItemsAvailability();
    }
}
