/*
 * Shows the player's formatted currency and refreshes it whenever the custom IAP handler reports a
 * purchase. SetCrons overwrites the currency from a text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCurrencyPanelController : MonoBehaviour
{
    public Text textCurrency;

    private void Start()
    {
        UpdateCurrencyDisplay();

        // Subscribes only when the IAP manager exists and its handler is the custom type;
        // OnDestroy removes the same handler.
        if (IAPManager.instance != null)
        {
            CustomIAPProductContentHandler productContentHandler = IAPManager.instance.productContentHandler as CustomIAPProductContentHandler;
            if (productContentHandler != null)
                productContentHandler.CurrencyPurchasedEvent += UpdateCurrencyDisplay;
        }
    }

    private void OnDestroy()
    {
        if (IAPManager.instance != null)
        {
            CustomIAPProductContentHandler productContentHandler = IAPManager.instance.productContentHandler as CustomIAPProductContentHandler;
            if (productContentHandler != null)
                productContentHandler.CurrencyPurchasedEvent -= UpdateCurrencyDisplay;
        }
    }

    public void UpdateCurrencyDisplay()
    {
        textCurrency.text = GameDataManager.gameData.formattedCurrencyWithUnit;
    }

    public void SetCrons(InputField inputField)
    {
        int currency = 0;
        // Non-numeric input leaves the currency untouched, while any parsed value, negatives
        // included, replaces it outright.
        if (int.TryParse(inputField.text, out currency))
        {
            GameDataManager.gameData.currency = currency;
            UpdateCurrencyDisplay();
        }
    }
}
