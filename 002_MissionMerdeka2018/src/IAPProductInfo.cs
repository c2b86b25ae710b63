/*
 * Serializable store entry. IAPManager indexes it by productId and groups it by productGroupId. An
 * empty store override falls back to productId. product is filled once the store initializes, if
 * the product is available for purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class IAPProductInfo {
	public string productId;
	public string productGroupId;
	public string name;
	public string icon;
	public bool shouldDisplayInStore = true;
	public ProductType productType;
	public IAPProductCategory productCategory;
	public float value;
	public string customPurchasePromptMessageFormat;
	public bool excludeForPaidVersion = false;
	public string storeIdOverride_GooglePlay;
	public string storeIdOverride_AppleAppStore;

    public Product product { get; set; }
}
