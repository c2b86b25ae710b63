/*
 * Builds the horizontal list of IAP products, one list item per product group from the IAP
 * manager. Groups whose first product is excluded for the paid version or hidden from the store
 * are skipped. Each item's buy button raises ListItemSelectedEvent for the store panel. When IAP
 * finishes initializing, every item reloads its content, and callers can refresh sold-out state
 * for one product or for all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IAPStoreProductListController : MonoBehaviour
{
    public IAPStoreProductListItem listItemPrefab;
    public Transform listItemContainer;
    public ScrollRect scroller;

    private List<IAPStoreProductListItem> listItems;

    public event Action<IAPStoreProductListItem> ListItemSelectedEvent;

    void Start()
    {
        GenerateListItems();
        IAPManager.InitializedEvent += OnIAPInitialized;
    }

    void OnDestroy()
    {
        IAPManager.InitializedEvent -= OnIAPInitialized;
    }

    private void GenerateListItems()
    {
        // Rebuilding destroys the existing items and reuses the list, so calling this again does
        // not duplicate entries.
        if (listItems != null)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                Destroy(listItems[i].gameObject);
            }
            listItems.Clear();
        }
        else
        {
            listItems = new List<IAPStoreProductListItem>();
        }

        Dictionary<string, List<IAPProductInfo>> productInfoListGroups = IAPManager.instance.productInfoListGroups;

        foreach (KeyValuePair<string, List<IAPProductInfo>> entry in productInfoListGroups)
        {
            List<IAPProductInfo> groupedProductInfoList = entry.Value;

            // exclude for paid version
            if (ApplicationInfo.IsPaidVersion)
            {
                // These flags are read only from the first product of each group, so every group
                // must be non-empty.
                if (groupedProductInfoList[0].excludeForPaidVersion)
                {
                    continue;
                }
            }

            if (!groupedProductInfoList[0].shouldDisplayInStore)
            {
                continue;
            }

            IAPStoreProductListItem listItem = Instantiate(listItemPrefab);
            listItems.Add(listItem);            

            listItem.transform.SetParent(listItemContainer, false);

            listItem.Initialize(groupedProductInfoList);
            // The lambda captures the listItem local declared inside the loop, binding each button
            // to its own item.
            listItem.buttonBuy.onClick.AddListener(() =>
            {
                OnListItemSelected(listItem);
            });
        }

        // The scroll position is reset after a one-frame wait, once layout has placed the new
        // items, so the list starts at its left end.
        StartCoroutine(DelayResetScroller());
    }

    private IEnumerator DelayResetScroller()
    {
        yield return null;
        scroller.horizontalNormalizedPosition = 0;
    }

    public void UpdateAllListItemsAvailability()
    {
        if (listItems == null)
        {
            return;
        }

        foreach (IAPStoreProductListItem listItem in listItems)
        {
            listItem.UpdateAvailability();
        }
    }

    public void UpdateListItemAvailability(IAPProductInfo productInfo)
    {
        if (listItems == null)
        {
            return;
        }

        foreach (IAPStoreProductListItem listItem in listItems)
        {
            if (listItem.selectedProductInfo != null)
            {
                // Items without a selected product are skipped; matching is by product id, and the
                // loop stops at the first match.
                if (listItem.selectedProductInfo.productId == productInfo.productId)
                {
                    listItem.UpdateAvailability();
                    break;
                }
            }
        }
    }

    private void OnIAPInitialized()
    {
        // Items created before initialization may show the loading text; this refresh picks up the
        // loaded prices.
        if (listItems != null)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                listItems[i].UpdateContent();
            }
        }
    }

    private void OnListItemSelected(IAPStoreProductListItem listItem)
    {
        if (ListItemSelectedEvent != null)
        {
            ListItemSelectedEvent(listItem);
        }
    }
}
