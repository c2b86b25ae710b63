/*
 * Shows the selected upgrade's icon, name, description and cost. The upgrade button is enabled
 * only when the player can afford it and the item is below its level limit. Upgrading deducts the
 * cost, raises the level, refreshes both the list entry and this panel, flashes the entry, raises
 * ItemUpgradedEvent and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItemDetailsPanelController : StoreItemDetailsPanelController<UpgradeItem>
{
    public Image icon;
    public Text textName;
    public Text textCost;
    public Text textDescription;
    public GameObject labelMaxLevel;
    public Button buttonUpgrade;

    public event Action ItemUpgradedEvent;

    public override void UpdateDetails(StoreListItem<UpgradeItem> listItem)
    {
        base.UpdateDetails(listItem);

        UpgradeItem upgradeInfo = listItem.data;
        icon.sprite = listItem.icon.sprite;
        textName.text = upgradeInfo.currentName;
        textDescription.text = upgradeInfo.currentDescription;

        bool reachedMaxLevel = upgradeInfo.ReachLevelLimit();
        labelMaxLevel.SetActive(reachedMaxLevel);
        // At the level limit, the cost shows as a dash and the button stays disabled whatever the
        // currency.
        textCost.text = reachedMaxLevel ? "-" : GameData.GetFormattedCurrencyWithUnit(upgradeInfo.upgradeCost);

        bool enoughCurrency = GameDataManager.gameData.currency >= upgradeInfo.upgradeCost;
        buttonUpgrade.interactable = enoughCurrency && !reachedMaxLevel;
    }

    public void Upgrade()
    {
        // Substract cost
        GameDataManager.gameData.SubstractCurrency(selectedListItem.data.upgradeCost);

        // Upgrade
        selectedListItem.data.Upgrade();
        selectedListItem.UpdateContent();
        // Recomputes the cost and button state from the new level and the reduced currency.
        UpdateDetails(selectedListItem);
        selectedListItem.GlowFlash();

        if (ItemUpgradedEvent != null)
            ItemUpgradedEvent();

        GameDataManager.Save();
    }

    public void Downgrade()
    {
        selectedListItem.data.Downgrade();
        selectedListItem.UpdateContent();
        UpdateDetails(selectedListItem);
        selectedListItem.GlowFlash();
    }
}
