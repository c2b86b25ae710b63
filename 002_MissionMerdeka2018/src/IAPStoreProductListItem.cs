/*
 * List item for one group of IAP products that share a store slot. UpdateContent sorts the group
 * by localized price and picks the cheapest product with loaded metadata as the one to sell. If a
 * more expensive loaded product exists, its price is shown beside it as the original price.
 * Sold-out state comes from the IAP content handler and hides the buy button and the price panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class IAPStoreProductListItem : Button
{
    public string priceLoadingText = "loading...";
    private const string ProductIconSpriteDirectoryInResources = "Store/Icons";

    public Text textProductName;
    public Text textProductPrice;
    public Text textOriginalPrice;
    public Image productIcon;
    public Button buttonBuy;
    public GameObject pricePanel;
    public GameObject labelOriginalPrice;
    public GameObject labelSoldOut;

    private bool _isSoldOut;
    public bool isSoldOut
    {
        get { return _isSoldOut; }
        set
        {
            _isSoldOut = value;
            buttonBuy.gameObject.SetActive(!_isSoldOut);
            labelSoldOut.SetActive(_isSoldOut);
            pricePanel.gameObject.SetActive(!_isSoldOut);
        }
    }

    private List<IAPProductInfo> groupedProductInfoList;
    public IAPProductInfo selectedProductInfo { get; private set; }
    public IAPProductInfo originalProductInfo { get; private set; }

    public bool isProductMetadataLoaded
    {
        get
        {
            return selectedProductInfo != null && selectedProductInfo.product != null;
        }
    }

    public void Initialize(List<IAPProductInfo> groupedProductInfoList)
    {
        this.groupedProductInfoList = groupedProductInfoList;

        UpdateContent();
    }

    public void UpdateContent()
    {
        if (groupedProductInfoList == null)
        {
            return;
        }

        // Products without loaded store data sort last through decimal.MaxValue. For example,
        // prices 4.99, none and 1.99 are ordered 1.99, 4.99, none.
        groupedProductInfoList = groupedProductInfoList.OrderBy(productInfo =>
        {
            return productInfo.product == null ? decimal.MaxValue : productInfo.product.metadata.localizedPrice;
        }).ToList();

        // When no product has loaded data, this fallback keeps the first entry, so the item still
        // has a name and icon; isProductMetadataLoaded is then false. The group must be non-empty.
        selectedProductInfo = groupedProductInfoList[0];

        foreach (IAPProductInfo productInfo in groupedProductInfoList)
        {
            if (productInfo.product != null)
            {
                selectedProductInfo = productInfo;
                break;
            }
        }
                
        originalProductInfo = null;

        if (groupedProductInfoList.Count > 1)
        {
            foreach (IAPProductInfo productInfo in groupedProductInfoList)
            {
                if (productInfo == selectedProductInfo)
                {
                    continue;
                }

                if (productInfo.product == null)
                {
                    continue;
                }

                // Only products dearer than the selected one qualify, and the most expensive of
                // them wins. For example, with 1.99 selected and 2.99 and 4.99 loaded, 4.99 is
                // shown as the original price.
                if (productInfo.product.metadata.localizedPrice > selectedProductInfo.product.metadata.localizedPrice)
                {
                    if (originalProductInfo == null || productInfo.product.metadata.localizedPrice > originalProductInfo.product.metadata.localizedPrice)
                    {
                        originalProductInfo = productInfo;
                    }
                }
            }
        }

        textProductName.text = selectedProductInfo.name;
        Sprite sprite = LoadProductIconSprite(selectedProductInfo.icon);
        // If the icon is missing from Resources, the prefab's existing sprite stays.
        if (sprite != null)
        {
            productIcon.sprite = sprite;
        }
        textProductPrice.text = isProductMetadataLoaded ? selectedProductInfo.product.metadata.localizedPriceString : priceLoadingText;

        if (originalProductInfo != null)
        {
            labelOriginalPrice.SetActive(true);
            textOriginalPrice.text = originalProductInfo.product.metadata.localizedPriceString;
        }
        else
        {
            labelOriginalPrice.SetActive(false);
        }

        UpdateAvailability();
    }

    public void UpdateAvailability()
    {
        isSoldOut = IAPManager.instance.productContentHandler.IsSoldOut(selectedProductInfo);
    }

    private Sprite LoadProductIconSprite(string iconName)
    {
        // For example, an icon named pack loads Store/Icons/pack from Resources.
        string path = string.Format("{0}/{1}", ProductIconSpriteDirectoryInResources, iconName);
        return Resources.Load<Sprite>(path);
    }
}
