/*
 * Purchase dialog for a level pass. The instance property finds a panel in the scene or creates
 * one from a Resources prefab. Show stores the pass and a one-time success callback, sets the
 * banner and the localized price, then opens the view. IAP completion events are only handled
 * while the view is active. A purchase of this pass raises PurchaseSucceededEvent, runs and clears
 * the callback and closes the panel. Any other result shows the failure message and leaves the
 * panel open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelPassPurchasePanelController : UIViewController
{
    public event Action PurchaseSucceededEvent;

    private const string LevelPassPurchasePanelPrefabInResources = "UI/LevelPassPurchasePanel";

    public Image imageBanner;

    public string textPriceFormat;
    public Text textPrice;

    public string messagePurchaseSucceeded;
    public string messagePurchaseFailed;

    protected static LevelPassPurchasePanelController _instance;
    public static LevelPassPurchasePanelController instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType returns only active objects, so an inactive panel in the scene
                // is not found and a new one is created.
                _instance = (LevelPassPurchasePanelController)FindObjectOfType(typeof(LevelPassPurchasePanelController));

                if (_instance == null)
                {
                    GameObject panelPrefab = Resources.Load<GameObject>(LevelPassPurchasePanelPrefabInResources);
                    GameObject panelObject = Instantiate(panelPrefab);

                    _instance = panelObject.GetComponent<LevelPassPurchasePanelController>();
                }
            }

            return _instance;
        }
    }

    private LevelPassInfo levelPassInfo;

    private Action purchaseSucceededActionHandler;

    protected override void ActivateView()
    {
        base.ActivateView();

        IAPManager.PurchaseCompletedEvent += OnPurchaseCompleted;
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        IAPManager.PurchaseCompletedEvent -= OnPurchaseCompleted;
    }

    public void Show(LevelPassInfo levelPassInfo, Action purchaseSucceededActionHandler)
    {
        // A null pass is ignored, and the panel does not open.
        if (levelPassInfo == null)
        {
            return;
        }

        this.levelPassInfo = levelPassInfo;
        this.purchaseSucceededActionHandler = purchaseSucceededActionHandler;

        imageBanner.sprite = LevelInfoManager.LoadLevelPassProductBannerImage(levelPassInfo);

        IAPProductInfo productInfo = IAPManager.instance.GetProductInfo(levelPassInfo.productId);

        // When the product or its metadata is unavailable, the price text keeps its previous
        // value.
        if (productInfo != null && productInfo.product != null && productInfo.product.metadata != null)
        {
            // textPriceFormat takes the localized price as argument {0}.
            textPrice.text = string.Format(textPriceFormat, productInfo.product.metadata.localizedPriceString);
        }

        Show();
    }

    /// <summary>
    /// Uses the pass stored by Show, so Show must have been called first.
    /// </summary>
    public void Purchase()
    {
        IAPManager.instance.BuyProduct(levelPassInfo.productId);
    }

    /// <summary>
    /// Restored purchases are reported through the same PurchaseCompletedEvent handler.
    /// </summary>
    public void RestorePurchase()
    {
        IAPManager.instance.RestorePurchases();
    }

    private void OnPurchaseCompleted(IAPProductInfo productInfo, bool validPurchase)
    {
        bool isThisProductPurchased = false;

        // Completion for another product, or an invalid purchase, falls through to the failure
        // message.
        if (productInfo.productId == levelPassInfo.productId && validPurchase)
        {
            isThisProductPurchased = true;
        }

        // Placing this panel's canvas one below the message box keeps the box drawn on top.
        attachedCanvasSortOrder = MessageBox.instance.attachedCanvasSortOrder - 1;

        if (isThisProductPurchased)
        { 
            // The event, the callback and the close wait until the player dismisses the message.
            MessageBox.instance.Show(messagePurchaseSucceeded, MessageBoxButtons.Ok, (MessageBoxResult result) =>
                {
                    if (PurchaseSucceededEvent != null)
                    {
                        PurchaseSucceededEvent();
                    }

                    if (purchaseSucceededActionHandler != null)
                    {
                        purchaseSucceededActionHandler();
                        // Cleared so that the callback runs only once per Show.
                        purchaseSucceededActionHandler = null;
                    }

                    Close();
                });
        }
        else
        {
            MessageBox.instance.Show(messagePurchaseFailed, MessageBoxButtons.Ok, null);
        }
    }
}
