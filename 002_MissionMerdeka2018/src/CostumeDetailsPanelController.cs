/*
 * Shows details for the selected costume and handles buying and equipping it. UpdateDetails uses
 * ownership and the list item's locked and equipped flags to decide which buttons, price panel and
 * preview images are visible. Buy charges the price, adds the costume to the inventory and saves.
 * It then fades out the preview effects while the unlock view plays; when that view closes, the
 * list item and panel refresh and the effects fade back in. Equip puts the costume on the
 * character picked in the player selection panel and raises ItemEquippedEvent.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CostumeDetailsPanelController : StoreItemDetailsPanelController<ItemDefinition>
{
    public CostumeUnlockPanelController costumeUnlockPanelController;
    public Image costumePreview_Normal;
    public Image costumePreview_Locked;
    public Image costumePreview_Glow;
    public GameObject pricePanel;
    public Text textPrice;
    public Button buttonBuy;
    public Button buttonEquip;
    public ParticleSystem previewEffect;
    public Image projectorGlow;
    public CanvasGroup overlayPanel;

    public static event Action ItemPurchasedEvent;
    public static event Action ItemEquippedEvent;

    public override void UpdateDetails(StoreListItem<ItemDefinition> listItem)
    {
        base.UpdateDetails(listItem);
        ItemDefinition itemDefinition = listItem.data;
        textPrice.text = GameData.GetFormattedCurrencyWithUnit(itemDefinition.purchasePrice);

        Sprite previewSprite = ItemDataManager.LoadCostumePreviewImage(listItem.data.id);
        costumePreview_Normal.sprite = previewSprite;
        costumePreview_Locked.sprite = previewSprite;
        costumePreview_Glow.sprite = previewSprite;

        InventoryEntry itemEntry = GameDataManager.gameData.playerInventory.GetItem(itemDefinition.id);
        bool ownsItem = itemEntry != null && itemEntry.quantity > 0;

        // This panel requires a CostumeListItem; any other item type makes the cast yield null.
        CostumeListItem costumeListItem = listItem as CostumeListItem;
        bool locked = costumeListItem.isLocked;
        bool equipped = costumeListItem.isEquipped;

        // If the costume is unowned or locked, the buy button and price show only when it is
        // unlocked, so a locked costume shows neither buy nor equip. If it is owned and unlocked,
        // only the equip button can show, and it hides when the costume is already equipped.
        if (!ownsItem || locked)
        {
            buttonBuy.gameObject.SetActive(!locked);
            buttonBuy.interactable = CanBuy(itemDefinition);
            buttonEquip.gameObject.SetActive(false);
            pricePanel.SetActive(!locked);
        }
        else
        {
            buttonBuy.gameObject.SetActive(false);
            buttonEquip.gameObject.SetActive(!equipped);
            pricePanel.SetActive(false);
        }

        // Unowned or locked costumes use the locked preview; owned ones show the normal image
        // together with its glow layer.
        if (!ownsItem || locked)
        {
            costumePreview_Locked.gameObject.SetActive(true);
            costumePreview_Normal.gameObject.SetActive(false);
            costumePreview_Glow.gameObject.SetActive(false);
        }
        else
        {
            costumePreview_Locked.gameObject.SetActive(false);
            costumePreview_Normal.gameObject.SetActive(true);
            costumePreview_Glow.gameObject.SetActive(true);
        }
    }

    private bool CanBuy(ItemDefinition itemDefinition)
    {
        if (!itemDefinition.isPurchasable)
        {
            return false;
        }

        if ((int)GameDataManager.gameData.currency < itemDefinition.purchasePrice)
        {
            return false;
        }

        return true;
    }

    public void Buy()
    {
        GameDataManager.gameData.SubstractCurrency(selectedListItem.data.purchasePrice);
        GameDataManager.gameData.playerInventory.AddItem(selectedListItem.data.id, 1);
        // Saving happens before the unlock view opens, so the purchase is stored whether or not
        // that view is ever closed.
        GameDataManager.Save();

        selectedListItem.GlowFlash();

        // The list item and details are not refreshed here; that waits for
        // OnCostumeUnlockPanelClosed.
        ShowUnlockCostumePanel();

        if (ItemPurchasedEvent != null)
        {
            ItemPurchasedEvent();
        }
    }

    public void Equip()
    {
        CharacterId currentPlayerId = StorePlayerSelectionPanelController.instance.selectedPlayerId;
        CharacterEquipmentSet characterEquipmentSet = GameDataManager.gameData.playerEquipments.GetCharacterEquipmentSet(currentPlayerId);
        // The list is built from EquipmentDefinition entries in CostumeListController, so this
        // cast yields a definition that Equip can use.
        EquipmentDefinition equipmentDefinition = selectedListItem.data as EquipmentDefinition;
        characterEquipmentSet.Equip(equipmentDefinition);

        selectedListItem.GlowFlash();
        selectedListItem.UpdateContent();
        UpdateDetails(selectedListItem);

        GameDataManager.Save();

        if (ItemEquippedEvent != null)
        {
            ItemEquippedEvent();
        }
    }

    private void ShowUnlockCostumePanel()
    {
        previewEffect.Stop();
        // Killing tweens on the target first stops a running fade from competing with the new
        // 0.3-second fade out.
        DOTween.Kill(projectorGlow);
        projectorGlow.DOFade(0, 0.3f);
        DOTween.Kill(overlayPanel);
        overlayPanel.DOFade(0, 0.3f);

        costumeUnlockPanelController.Show();
        // Removing the handler before adding it keeps one subscription even if Buy runs again
        // before the view closes.
        costumeUnlockPanelController.ViewClosedEvent -= OnCostumeUnlockPanelClosed;
        costumeUnlockPanelController.ViewClosedEvent += OnCostumeUnlockPanelClosed;
    }

    void OnCostumeUnlockPanelClosed()
    {
        selectedListItem.UpdateContent();
        UpdateDetails(selectedListItem);

        // The handler removes itself, so a later close of the unlock view that was not triggered
        // from here does not refresh this panel.
        costumeUnlockPanelController.ViewClosedEvent -= OnCostumeUnlockPanelClosed;

        previewEffect.Play();
        DOTween.Kill(projectorGlow);
        projectorGlow.DOFade(1f, 0.3f);
        DOTween.Kill(overlayPanel);
        overlayPanel.DOFade(1f, 0.3f);
    }
}
