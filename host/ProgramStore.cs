/*
 * Walks the store from level selection, printing every consumable, costume, upgrade and in-app
 * product the scene lists, then buys through the store's own buttons the way a player taps them.
 * Each purchase selects a list item first, so the detail panel's buy or upgrade button acts on
 * that item. Results are read from GameDataManager.gameData and finally from the saved game. The
 * cron field is set before buying, and the costume is tried without enough cron before it is
 * bought with it. The run returns early when there is no store button or the store scene is not
 * reached; otherwise it ends back in level selection.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The store, from level selection's store button: items with their prices, a purchase with cron, an
/// upgrade, a purchase without enough cron, and an in-app purchase (the billing stand-in does not pay).</summary>
public static partial class Program
{
    static partial void RunStoreJobs()
    {
        // The store button exists only in level selection, so a run left in any other scene goes
        // there first.
        if (Scenes.current != ProjectConstants.Scenes.LEVEL_SELECTION)
        {
            GameSceneManager.GoToScene(ProjectConstants.Scenes.LEVEL_SELECTION);
            Scenes.RunUntil(ProjectConstants.Scenes.LEVEL_SELECTION);
        }
        if (GameObject.Find("ButtonStore") == null)
        {
            Console.WriteLine("Store: no store button in level selection");
            return;
        }
        Scenes.Press("ButtonStore");
        // RunUntil waits up to its default 30 seconds and answers any message box with No.
        if (!Scenes.RunUntil(ProjectConstants.Scenes.STORE))
        {
            Console.WriteLine("Store: not reached");
            return;
        }
        Engine.Run(1f);

        foreach (var item in UnityEngine.Object.FindObjectsOfType<ConsumableItemListItem>())
            Console.WriteLine("Store item: " + item.textName.text + " " + item.textPrice.text);
        foreach (var item in UnityEngine.Object.FindObjectsOfType<CostumeListItem>())
            Console.WriteLine("Store costume: " + item.textName.text + (item.textPrice.gameObject.activeSelf ? " " + item.textPrice.text : item.isLocked ? " (locked)" : " (owned)"));
        foreach (var item in UnityEngine.Object.FindObjectsOfType<UpgradeListItem>())
            Console.WriteLine("Store upgrade: " + item.textName.text + " level " + item.data.currentLevel + "/" + item.data.levelLimit + ", next " + item.data.upgradeCost + " CR");
        foreach (var item in UnityEngine.Object.FindObjectsOfType<IAPStoreProductListItem>())
            Console.WriteLine("Store product: " + item.textProductName.text + " " + item.textProductPrice.text);

        // The store's own cron field sets the balance the purchases below spend.
        GameObject.Find("InputCrons").GetComponent<InputField>().text = "1000";
        Console.WriteLine("Store: cron " + GameDataManager.gameData.currency);

        // Tap takes a Button, so the list item is tapped like one to select it before the buy
        // button is pressed.
        Tap(StoreListItem<ConsumableItemListItem, ItemDefinition>("SmallRecovery"));
        Tap(GameObject.Find("ButtonBuyItem").GetComponent<Button>());
        Console.WriteLine("Store: bought SmallRecovery, stock " + GameDataManager.gameData.playerInventory.GetItem("SmallRecovery").quantity + ", cron " + GameDataManager.gameData.currency);

        // First throws if the scene has no HP upgrade item, which stops the run rather than
        // skipping the step.
        UpgradeListItem hp = UnityEngine.Object.FindObjectsOfType<UpgradeListItem>().First(i => i.data.id == UpgradeItem_HP.Id);
        Tap(hp);
        // The cost is read before the upgrade is tapped, so the printed figure is what this
        // upgrade cost rather than what the item shows afterwards.
        int cost = hp.data.upgradeCost;
        Tap(GameObject.Find("ButtonUpgrade").GetComponent<Button>());
        Console.WriteLine("Store: upgraded HP to level " + hp.data.currentLevel + " for " + cost + " CR, cron " + GameDataManager.gameData.currency);

        CostumeListItem costume = StoreListItem<CostumeListItem, ItemDefinition>("Ali_AgentPatriot");
        Tap(costume);
        Button buy = GameObject.Find("ButtonBuyCostume").GetComponent<Button>();
        // With too little cron left after the earlier purchases, the buy button is not
        // interactable and this tap does nothing, which the printed line shows.
        Tap(buy);
        Console.WriteLine("Store: " + costume.data.id + " costs " + costume.data.purchasePrice + " CR, buy button " + (buy.interactable ? "enabled" : "disabled (not enough cron)")
            + ", owned " + GameDataManager.gameData.playerInventory.ContainsItem(costume.data.id) + ", cron " + GameDataManager.gameData.currency);
        // With the cron for it (the store's field), the costume is bought, its unlock popup closed and the costume equipped.
        GameObject.Find("InputCrons").GetComponent<InputField>().text = (GameDataManager.gameData.currency + costume.data.purchasePrice).ToString();
        // The field is set to the balance plus the price, so the purchase leaves the earlier
        // balance: with 700 cron and a price of 1500, the field becomes 2200 and the balance
        // returns to 700.
        Tap(costume);
        Tap(buy);
        var unlock = GameObject.Find("CostumeDetailsPanel").GetComponent<CostumeDetailsPanelController>().costumeUnlockPanelController;
        Console.WriteLine("Store: bought " + costume.data.id + ", unlock popup " + unlock.viewState);
        Tap(GameObject.Find("ButtonCloseCostumeUnlock").GetComponent<Button>());
        Engine.Run(0.5f);
        Tap(GameObject.Find("ButtonEquipCostume").GetComponent<Button>());
        Console.WriteLine("Store: unlock popup " + unlock.viewState + ", " + costume.data.id + " equipped " + GameDataManager.gameData.playerEquipments.IsEquip(CharacterId.Ali, costume.data.id) + ", cron " + GameDataManager.gameData.currency);

        // Tapping a currency product opens a message box that is answered Yes; the cron printed
        // afterwards shows whether any was added.
        IAPStoreProductListItem product = UnityEngine.Object.FindObjectsOfType<IAPStoreProductListItem>().First(i => i.selectedProductInfo.productCategory == IAPProductCategory.Currency);
        Tap(product.buttonBuy);
        Console.WriteLine("Message: " + MessageBox.current.message + " -> Yes");
        MessageBox.current.Answer(MessageBoxResult.Yes);
        Engine.Run(0.5f);
        Console.WriteLine("Store: in-app purchase " + product.selectedProductInfo.productId + " not paid, cron " + GameDataManager.gameData.currency);

        // The saved figures can be compared with the in-memory ones printed above.
        GameData saved = SavedGame();
        Console.WriteLine("Store: saved cron " + saved.currency + ", SmallRecovery " + saved.playerInventory.GetItem("SmallRecovery").quantity
            + ", Ali HP " + saved.GetPlayerStatsData(CharacterId.Ali).hpMax);

        Scenes.Press("ButtonBack");
        Scenes.RunUntil(ProjectConstants.Scenes.LEVEL_SELECTION);
    }

    /// <summary>
    /// Matches on the item definition's id; First throws when no list item of that type carries it.
    /// </summary>
    static TItem StoreListItem<TItem, T>(string id) where TItem : StoreListItem<T> where T : ItemDefinition
    {
        return UnityEngine.Object.FindObjectsOfType<TItem>().First(i => i.data.id == id);
    }

    /// <summary>A player's tap: a disabled button does nothing.</summary>
    static void Tap(Button button)
    {
        // A left-button click is sent because Unity's Button ignores other buttons, and it also
        // ignores clicks while inactive or not interactable.
        button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }
}
