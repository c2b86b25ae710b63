/*
 * Shows one pop-up message chosen by PopUpMessageLoader, with its downloaded image, an optional
 * action button and a toggle that marks the message read on close. Show opens the view only when a
 * message is available; activation then shows a loading panel until the image request returns and
 * fills in the content. The button runs the message's type action, a currency reward or a store
 * purchase, followed by its btn action. Closing marks the message read if the toggle is on and
 * destroys the downloaded texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpMessageViewController : UIViewController
{
    public PlayerCronPanelController cronPanelController;
    public IAPStorePanelController storePanelController;

    public RawImage  messageImage;
    public AspectRatioFitter messageImageAspectRatioFitter;

    public GameObject button;
    public Text textButton;
    public Toggle toggleDisableMessage;
    public GameObject loadingPanel;
    public GameObject contentPanel;

    /// <summary>
    /// Chosen in Show before base.Show, so it is already set when ActivateView starts loading.
    /// </summary>
    public PopUpMessageInfo messageInfo{get;private set;}
    public Texture2D messageInfoImageTexture{get;private set;}

    public bool shouldDisableSelectedMessage
    {
        get
        {
            return toggleDisableMessage.isOn;
        }

        set
        {
            toggleDisableMessage.isOn = value;
        }
    }

    /// <summary>
    /// Without an eligible message the view is not opened at all.
    /// </summary>
    public override void Show()
    {
        messageInfo = PopUpMessageLoader.instance.GetMessage();
        if(messageInfo != null)
        {
            base.Show();
        }
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        LoadMessageContent();
    }

    private void LoadMessageContent()
    {
        loadingPanel.SetActive(true);
        contentPanel.SetActive(false);

        StartCoroutine(PopUpMessageLoader.instance.LoadMessageImage(messageInfo, OnMessageImageLoaded));
    }

    private void OnMessageImageLoaded(Texture2D texture)
    {
        // On a null texture the content is shown without the image.
        if(texture != null)
        {
            messageInfoImageTexture = texture;
        }
        else
        {
            messageInfoImageTexture = null;
        }
        OnMessageContentLoaded();
    }

    private void OnMessageContentLoaded()
    {
        loadingPanel.SetActive(false);
        contentPanel.SetActive(true);

        if(messageInfoImageTexture == null)
        {
            messageImage.gameObject.SetActive(false);
        }
        else
        {
            messageImage.gameObject.SetActive(true);
            messageImage.texture = messageInfoImageTexture;
            // The aspect ratio is width over height; an 800×400 image gives 2.0, so the fitter
            // keeps the image's shape.
            messageImageAspectRatioFitter.aspectRatio = (float) messageImage.texture.width/
                        messageImage.texture.height;
        }


        if(messageInfo != null)
        {
            // The button needs both an action and a label; if either is missing it is hidden.
            if(string.IsNullOrEmpty(messageInfo.btn) || string.IsNullOrEmpty(messageInfo.btn_text))
            {
                button.gameObject.SetActive(false);
            }
            else
            {
                button.gameObject.SetActive(true);
                textButton.text = messageInfo.btn_text;
            }
        }

        // Reward messages are marked read when the button pays out, so their toggle is hidden;
        // both branches start the toggle off.
        if(messageInfo.type == "reward")
        {
            shouldDisableSelectedMessage = false;
            toggleDisableMessage.gameObject.SetActive(false);
        }
        else
        {
            toggleDisableMessage.gameObject.SetActive(true);
            shouldDisableSelectedMessage = false;
        }
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        // A message not marked read elsewhere stays eligible unless the player switched the toggle
        // on before closing.
        if(shouldDisableSelectedMessage)
        {
            PopUpMessageLoader.MarkSelectedMessageAsRead(messageInfo);
        }

        // Each showing downloads a new texture, so it is destroyed when the view closes.
        if(messageInfoImageTexture != null)
        {
            Destroy(messageInfoImageTexture);
        }
    }

    /// <summary>
    /// value holds the amount: "50" adds 50 currency, saves and refreshes the displayed count,
    /// while a non-numeric, zero or negative value marks the message read but gives nothing.
    /// </summary>
    private void GiveReward()
    {
        if(messageInfo == null)
        {
            return;
        }

        PopUpMessageLoader.MarkSelectedMessageAsRead(messageInfo);

        int reward = 0;
        int.TryParse(messageInfo.value, out reward);
        if(reward > 0)
        {
            GameDataManager.gameData.AddCurrency(reward);
            GameDataManager.Save();
            cronPanelController.UpdateCronCount();
        }
    }

    /// <summary>
    /// value holds the product name passed to IAPManager; the message is marked read whether or not
    /// a name is present.
    /// </summary>
    private void PurchaseProduct()
    {
        string productName = messageInfo.value;
        if(!string.IsNullOrEmpty(productName))
        {
            IAPManager.instance.BuyProduct(productName);
        }

        PopUpMessageLoader.MarkSelectedMessageAsRead(messageInfo);
    }

    /// <summary>
    /// The type action runs first, then the btn action; the final Close is reached in every case,
    /// including "store" and "update".
    /// </summary>
    public void OnButtinClick()
    {
        if(messageInfo != null)
        {
            if(messageInfo.type == "reward")
            {
                GiveReward();
            }
            else if(messageInfo.type == "promotion")
            {
                PurchaseProduct();
            }

            if(messageInfo.btn == "close")
            {
                Close();
            }
            else if(messageInfo.btn == "store")
            {
                storePanelController.Show();
            }
            else if(messageInfo.btn == "update")
            {
                GameSceneManager.GoToScene("GameUpdate",false);
            }
        }

        Close();
    }
}
