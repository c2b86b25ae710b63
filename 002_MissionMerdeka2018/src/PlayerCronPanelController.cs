/*
 * Shows the player's currency count. Activation reads the saved currency into cronCount, whose
 * setter clamps and updates the text; when shouldUpdateOnCurrencyUpdated is set, the panel also
 * listens for the currency-updated message from Start until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerCronPanelController : UIViewController
{
    #region public editor properties
    public Text textCronCount;
    public bool shouldUpdateOnCurrencyUpdated = false;
    #endregion

    #region internal properties
    public int cronCount
    {
        get
        {
            return _cronCount;
        }
        set
        {
            // Keeps the stored and shown count between 0 and GameData.MaxCurrency, and any set
            // updates the text.
            _cronCount = Mathf.Clamp(value, 0, GameData.MaxCurrency);
            textCronCount.text = _cronCount.ToString();
        }
    }
    #endregion

    #region private properties
    /// <summary>
    /// Backing field for cronCount; writing it directly skips the clamp and the text update.
    /// </summary>
    public int _cronCount;
    #endregion

    #region MonoBehaviour methods
    private void Start()
    {
        if (shouldUpdateOnCurrencyUpdated)
        {
            Messenger.AddListener(Message.CurrencyUpdated, UpdateCronCount);
        }
    }

    private void OnDestroy()
    {
        // Checks the same flag as Start so only a registered listener is removed; changing the
        // flag in between would leave the two calls unbalanced.
        if (shouldUpdateOnCurrencyUpdated)
        {
            Messenger.RemoveListener(Message.CurrencyUpdated, UpdateCronCount);
        }
    }
    #endregion

    #region UIViewController
    protected override void ActivateView()
    {
        base.ActivateView();

        UpdateCronCount();
    }
    #endregion

    #region public methods
    public void UpdateCronCount()
    {
        // Casts the stored currency to int and assigns it through the property rather than the
        // field.
        cronCount = (int)GameDataManager.gameData.currency;
    }
    #endregion
}
