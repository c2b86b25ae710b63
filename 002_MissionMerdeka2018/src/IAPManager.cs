using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Singleton store front for Unity IAP: builds the product catalogue, routes purchases and
/// restores, validates receipts, and hands valid purchases to the content handler.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    public IAPProductContentHandler productContentHandler;

    public IAPProductInfo[] productInfoList;
    private Dictionary<string, IAPProductInfo> productInfoLookup;
    public Dictionary<string, List<IAPProductInfo>> productInfoListGroups { get; private set; }

	/// <summary>
	/// Static so a second instance destroyed in Awake never re-initializes purchasing; the store
	/// controller outlives scene loads.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	public static event Action InitializedEvent;
	public static event Action<IAPProductInfo, bool> PurchaseCompletedEvent;
    public static event Action<bool> PurchaseRestoredEvent;

	private void Awake()
	{
		// A duplicate created by a reloaded scene destroys itself so only the first instance keeps
		// listening to the store.
		if (IAPManager.instance != null && IAPManager.instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start() {

		// Lookup tables stay null when no catalogue is set; GetProductInfo then returns null
		// instead of throwing.
		if (productInfoList != null) {
			this.productInfoLookup = new Dictionary<string, IAPProductInfo> ();
			this.productInfoListGroups = new Dictionary<string, List<IAPProductInfo>> ();

			for (int itemIndex = 0; itemIndex < productInfoList.Length; itemIndex++) {
				IAPProductInfo item = productInfoList [itemIndex];
				// A duplicate productId overwrites the earlier entry, so the last one in the array
				// wins.
				this.productInfoLookup [item.productId] = item;

				List<IAPProductInfo> productInfoListInGroup = null;
				if (!this.productInfoListGroups.TryGetValue (item.productGroupId, out productInfoListInGroup)) {
					productInfoListInGroup = new List<IAPProductInfo> ();
					this.productInfoListGroups.Add (item.productGroupId, productInfoListInGroup);
				}

                productInfoListInGroup.Add(item);
			}
		}

		if (m_StoreController == null)
        { 
			this.InitializePurchasing();
		}
            
    }

	public void InitializePurchasing() 
	{ 
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{ 
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each product gets a per-store id; an empty override falls back to productId, so a
        // product named "gems_100" with no overrides is registered as "gems_100" on both stores.
        if (productInfoList != null) {
            foreach (var itemInfo in productInfoList) {
				
				var productIdMapInfo = new IDs ();
				
				string productIdGooglePlay = itemInfo.storeIdOverride_GooglePlay;
				if (string.IsNullOrEmpty(productIdGooglePlay)) {
					productIdGooglePlay = itemInfo.productId;
				}
				productIdMapInfo.Add (productIdGooglePlay, GooglePlay.Name);


				string productIdAppleAppStore = itemInfo.storeIdOverride_AppleAppStore;
				if (string.IsNullOrEmpty(productIdAppleAppStore)) {
					productIdAppleAppStore = itemInfo.productId;
				}
				productIdMapInfo.Add (productIdAppleAppStore, AppleAppStore.Name);


                builder.AddProduct(itemInfo.productId, itemInfo.productType, productIdMapInfo);
            }
        }

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized() 
	{
		return (m_StoreController != null && m_StoreExtensionProvider != null);
	}

    public IAPProductInfo GetProductInfo(string productId) {
        IAPProductInfo productInfo = null;
        if (this.productInfoLookup != null) {
            this.productInfoLookup.TryGetValue (productId, out productInfo);
        }
        return productInfo;
    }

    public List<IAPProductInfo> GetProductInfoOfCategory(IAPProductCategory category) {

        List<IAPProductInfo> ret = new List<IAPProductInfo> ();
        
        // Unlike GetProductInfo, this reads productInfoList directly and needs it to be non-null.
        foreach (var productInfo in this.productInfoList) {

            if (productInfo.productCategory == category) {
                ret.Add (productInfo);
            }
        }

        return ret;
    }

	public void BuyProduct(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{ 
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.definition.type == ProductType.NonConsumable && product.hasReceipt) {
				OnPurchaseCompleted (productId, this.ValidateReceipt (product.receipt));
			}
			else if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

    public void RestorePurchases() {

        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring transactions is only requested on Apple platforms; elsewhere listeners still
        // receive a false result so any waiting UI can finish.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions (OnPurchaseRestored);

		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            this.OnPurchaseRestored(false);
		}
    }

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{ 
		Debug.Log ("OnInitialized: PASS");
		// Purchasing has succeeded initializing. Collect our Purchasing references.

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

        // for update product actual price
        foreach (Product product in m_StoreController.products.all) {
            IAPProductInfo productInfo = this.GetProductInfo(product.definition.id);
            if (productInfo != null && product.availableToPurchase) {
                productInfo.product = product;
            }
        }

		if (InitializedEvent != null) {
			InitializedEvent ();
		}
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Always returns Complete, so the store treats the transaction as finished even when receipt
	/// validation failed.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		bool validPurchase = this.ValidatePurchase(args);

		this.OnPurchaseCompleted(args.purchasedProduct.definition.id, validPurchase);
		CustomAnalyticsManager.RecordTransaction (args);

		return PurchaseProcessingResult.Complete;
	}

	private bool ValidatePurchase(PurchaseEventArgs args)
	{
		return this.ValidateReceipt(args.purchasedProduct.receipt);
	}

	private bool ValidateReceipt(string receipt)
	{
		// Test whether the purchase is the valid one.
		bool validPurchase = true; // Presume valid for platforms with no R.V.

		// Prepare the validator with the secrets we prepared in the Editor
		// obfuscation window.
		var validator = new CrossPlatformValidator (GooglePlayTangle.Data (), AppleTangle.Data (), Application.identifier);

		try {

			IPurchaseReceipt[] result = validator.Validate(receipt);

			Debug.Log ("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log (productReceipt.productID);
				Debug.Log (productReceipt.purchaseDate);
				Debug.Log (productReceipt.transactionID);
			}

		} catch (IAPSecurityException) {
			Debug.Log ("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		return validPurchase;
	}

    /// <summary>
    /// Content is delivered only for a valid purchase, but the event fires either way so listeners
    /// can show a failure; productInfo may be null for an id not in the catalogue.
    /// </summary>
    protected virtual void OnPurchaseCompleted(string productId, bool validPurchase) {
        
        Debug.Log(string.Format("Purchase completed: {0} {1}", productId, validPurchase));

        // Handle valid purchase product (provide products, etc.)
        IAPProductInfo productInfo = this.GetProductInfo(productId);

        if (validPurchase) {

            this.productContentHandler.ProvideProductContent(productInfo);

    	}

		if (PurchaseCompletedEvent != null) {
			PurchaseCompletedEvent (productInfo, validPurchase);
		}
    }


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.

		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
			product.definition.storeSpecificId, failureReason));
	}

    private void OnPurchaseRestored(bool result)
    {
        Debug.Log("Restore purchase: " + result);
        if (PurchaseRestoredEvent != null)
        {
            PurchaseRestoredEvent(result);
        }
    }

}
