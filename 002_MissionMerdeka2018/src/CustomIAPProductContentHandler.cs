/*
 * Applies a store product to the global game data according to its category. Currency products are
 * always purchasable and add a rounded amount, a no-ads product sets one flag, and level passes
 * are tracked per product id. Each grant writes the game data and then saves it, and only currency
 * grants raise CurrencyPurchasedEvent.
 */
using UnityEngine;

public class CustomIAPProductContentHandler : IAPProductContentHandler
{
    public event System.Action CurrencyPurchasedEvent;

    public override bool IsSoldOut(IAPProductInfo productInfo)
    {
        // Currency can be bought again and again, so it never reports sold out; categories not
        // handled below also fall through to false.
        if (productInfo.productCategory == IAPProductCategory.Currency)
        {
            return false;
        }

        if (productInfo.productCategory == IAPProductCategory.NoAds)
        {
            return GameDataManager.gameData.noAds;
        }

        if (productInfo.productCategory == IAPProductCategory.LevelPass)
        {
            return GameDataManager.gameData.HasLevelPass(productInfo.productId);
        }

        return false;
    }

    public override void ProvideProductContent(IAPProductInfo productInfo)
    {
        if (productInfo.productCategory == IAPProductCategory.Currency)
        {
            // value is a float, and Mathf.RoundToInt rounds a half to the even number, so 2.5
            // grants 2 and 3.5 grants 4.
            ProvideCurrency(Mathf.RoundToInt(productInfo.value));
        }
        else if (productInfo.productCategory == IAPProductCategory.NoAds)
        {
            RemoveAds();
        }
        else if (productInfo.productCategory == IAPProductCategory.LevelPass)
        {
            AddLevelPass(productInfo.productId);
        }
    }

    private void ProvideCurrency(int amount)
    {
        GameDataManager.gameData.AddCurrency(amount);

        // Listeners run after the balance changes but before the data is saved.
        if (CurrencyPurchasedEvent != null)
        {
            CurrencyPurchasedEvent();
        }
        GameDataManager.Save();
    }

    private void RemoveAds()
    {
        GameDataManager.gameData.noAds = true;
        GameDataManager.Save();
    }

    private void AddLevelPass(string productId)
    {
        GameDataManager.gameData.AddLevelPass(productId);
        GameDataManager.Save();
    }
}
