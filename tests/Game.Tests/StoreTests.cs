/*
 * Drives the store through its UI and checks how gameData.currency, inventory, upgrades, costumes,
 * in-app products and level passes change, often after reloading the save from disk. Most tests
 * begin with OpenStore, which builds a fresh save, clears the game's statics and loads the store
 * scene. Helpers find list entries by data id and buttons by object name, then tap them with
 * synthetic pointer clicks. In-app purchases grant nothing unless SetNextPurchasePaidForTest(true)
 * was called first.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    [Fact]
    public void StoreFromLevelSelectionBuysAnItemWithCronAndSavesIt()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        Assert.True(Program.Start(dir));
        // Currency and an equipped gadget are set in memory before the purchase, so the save the
        // purchase writes must carry both.
        GameDataManager.gameData.currency = 1000;
        GameDataManager.gameData.GetPlayerStatsData(CharacterId.Ali).equippedGadgets[0] = GadgetId.DashBoots;
        Scenes.Press("ButtonStore");
        Assert.True(Scenes.RunUntil("Store", 10f));

        // After buying at 100, the starting 1000 leaves the 900 asserted below.
        Assert.Equal("100 CR", Item<ConsumableItemListItem>("SmallRecovery").textPrice.text);
        Tap(Item<ConsumableItemListItem>("SmallRecovery"));
        Tap(Button("ButtonBuyItem"));

        // Load re-reads the save from disk, so the following asserts check what the purchase
        // wrote, not in-memory state.
        GameDataManager.Load();
        GameData saved = GameDataManager.gameData;
        Assert.Equal(900, (int)saved.currency);
        Assert.Equal(4, saved.playerInventory.GetItem("SmallRecovery").quantity);
        Assert.True(saved.playerEquipments.IsEquip(CharacterId.Ali, "Ali_Default"));
        Assert.True(saved.playerEquipments.IsEquip(CharacterId.Ali, "Yoyo_Default"));
        Assert.Equal(GadgetId.DashBoots, saved.GetPlayerStatsData(CharacterId.Ali).equippedGadgets[0]);
    }

    [Fact]
    public void UpgradingToTheTopSpendsEachLevelsCostThenStops()
    {
        OpenStore(10000);
        Tap(Item<UpgradeListItem>(UpgradeItem_HP.Id));
        // Ten taps exceed the available levels, and taps past the top level must spend nothing.
        for (int i = 0; i < 10; i++) Tap(Button("ButtonUpgrade"));

        // From the default hpMax of 3, five upgrades reach 8; their costs sum to 6250, leaving
        // 3750 of 10000.
        Assert.Equal(8, GameDataManager.gameData.GetPlayerStatsData(CharacterId.Ali).hpMax);
        Assert.Equal(10000 - (750 + 1000 + 1250 + 1500 + 1750), (int)GameDataManager.gameData.currency);
        Assert.False(Button("ButtonUpgrade").interactable);
        Assert.Equal("-", GameObject.Find("UpgradeDetailsPanel").GetComponent<UpgradeItemDetailsPanelController>().textCost.text);
    }

    [Theory]
    [InlineData("Ali_AgentPatriot", "ButtonBuyCostume", 4999)]
    [InlineData("FullRecovery", "ButtonBuyItem", 499)]
    [InlineData(UpgradeItem_HP.Id, "ButtonUpgrade", 749)]
    public void NotEnoughCronDisablesTheButtonAndSpendsNothing(string id, string button, int cron)
    {
        OpenStore(cron);
        // Item<Button> matches either list type by id, so one body covers costume, consumable and
        // upgrade. 4999 is one below the costume's 5000 price, and 749 one below the first HP
        // upgrade cost of 750.
        Tap(Item<Button>(id));
        Tap(Button(button));

        // A tap on a non-interactable Button does nothing, so no purchase can run here.
        Assert.False(Button(button).interactable);
        Assert.Equal(cron, (int)GameDataManager.gameData.currency);
        // Each row must leave inventory without the id and hpMax at its default 3.
        Assert.False(GameDataManager.gameData.playerInventory.ContainsItem(id));
        Assert.Equal(3, GameDataManager.gameData.GetPlayerStatsData(CharacterId.Ali).hpMax);
    }

    [Fact]
    public void OwnedCostumeCannotBeBoughtAgainAndStaysEquipped()
    {
        OpenStore(10000);
        Tap(Item<CostumeListItem>("Ali_AgentPatriot"));
        Tap(Button("ButtonBuyCostume"));
        // Closing the unlock popup and running frames lets the details panel settle before
        // equipping.
        Tap(Button("ButtonCloseCostumeUnlock"));
        Engine.Run(0.5f);
        Tap(Button("ButtonEquipCostume"));

        // 10000 minus the costume's 5000 price leaves 5000.
        Assert.Equal(5000, (int)GameDataManager.gameData.currency);
        Assert.False(GameObject.Find("CostumeDetailsPanel").GetComponent<CostumeDetailsPanelController>().buttonBuy.gameObject.activeSelf);
        Assert.False(ItemDataManager.LoadItemDefinition("Ali_AgentPatriot").isPurchasable);
        GameDataManager.Load();
        Assert.True(GameDataManager.gameData.playerEquipments.IsEquip(CharacterId.Ali, "Ali_AgentPatriot"));
        Assert.False(GameDataManager.gameData.playerEquipments.IsEquip(CharacterId.Ali, "Ali_Default"));
        Assert.True(GameDataManager.gameData.playerEquipments.IsEquip(CharacterId.Ali, "Yoyo_Default"));
    }

    [Fact]
    public void InAppPurchaseGrantsItsContentOnlyWhenATestMarksItPaid()
    {
        OpenStore(0);
        IAPStoreProductListItem cron = Object.FindObjectsOfType<IAPStoreProductListItem>().First(i => i.selectedProductInfo.productId == "cron_10000");
        Assert.Equal("$0.01", cron.textProductPrice.text);

        // Unpaid purchase: the billing service refuses it and currency stays 0.
        BuyInStore(cron);
        Assert.Equal(0, (int)GameDataManager.gameData.currency);

        StandardPurchasingModule.SetNextPurchasePaidForTest(true);
        BuyInStore(cron);
        BuyInStore(cron);
        // Two buys after a single paid flag end at 10000, so only one of them granted the product.
        Assert.Equal(10000, (int)GameDataManager.gameData.currency);
        GameDataManager.Load();
        Assert.Equal(10000, (int)GameDataManager.gameData.currency);
    }

    [Fact]
    public void PaidLevelPassIsGrantedOnceAndSoldOut()
    {
        OpenStore(0);
        // Counts calls of the success callback; exactly one is expected.
        int succeeded = 0;
        LevelInfoManager.PromptForLevelPassPurchase(2, () => succeeded++);
        MessageBox.current.Answer(MessageBoxResult.OK);
        Engine.Run(0.5f);

        StandardPurchasingModule.SetNextPurchasePaidForTest(true);
        Tap(Button("ButtonPurchase"));
        Assert.Equal("Purchase successful. The levels are unlocked.", MessageBox.current.message);
        MessageBox.current.Answer(MessageBoxResult.OK);
        Engine.Run(0.5f);

        Assert.Equal(1, succeeded);
        Assert.True(GameDataManager.gameData.HasLevelPass("levelpass_missioninferno"));
        Assert.True(Object.FindObjectsOfType<IAPStoreProductListItem>().First(i => i.selectedProductInfo.productId == "levelpass_missioninferno").isSoldOut);
    }

    [Fact]
    public void AfterARestartALevelPassIsOfferedFromLevelSelectionAndRefusedUnpaid()
    {
        string dir = TestGame.Fresh();
        Assert.True(Program.Start(dir));
        // Records levels 1 to 55 and saves, then starts again on the same folder to reproduce a
        // restart that reads this save.
        for (int level = 1; level <= 55; level++) GameDataManager.gameData.SetLevelRecord(level, 3, 1000);
        GameDataManager.Save();
        Assert.True(Program.Start(dir));
        Scenes.Press("World2");
        Engine.Run(0.5f);
        // Tapping level 56 in world 2 brings up the purchase prompt checked next.
        Tap(Object.FindObjectsOfType<LevelListItem>().First(i => i.level == 56));
        Assert.Equal("The levels must be purchased in order to be played.\nProceed to purchase?", MessageBox.current.message);
        MessageBox.current.Answer(MessageBoxResult.OK);
        Engine.Run(0.5f);

        // The billing service refuses the unpaid purchase: nothing is granted, the panel stays open in level selection.
        Tap(Button("ButtonPurchase"));
        Engine.Run(0.5f);
        Assert.False(GameDataManager.gameData.HasLevelPass("levelpass_missioninferno"));
        Assert.Equal(ViewState.Shown, LevelPassPurchasePanelController.instance.viewState);
        Assert.Equal("LevelSelection", Scenes.current);
    }

    // A new save with the given cron, the IAP manager (Preloading brings it) and the store scene; the billing service is
    // connected anew, as in a new process.
    static void OpenStore(int cron)
    {
        // Fresh gives a new folder and save; NewProcess clears the kept game mode and the store
        // controller so billing connects anew.
        TestGame.Fresh();
        TestGame.NewProcess();
        GameDataManager.gameData.currency = cron;
        Scenes.AddIAPManager();
        TestGame.Load("Store");
        // Running frames lets the store scene's startup finish before its lists are queried.
        Engine.Run(0.5f);
    }

    static void BuyInStore(IAPStoreProductListItem item)
    {
        Tap(item.buttonBuy);
        // Answering Yes confirms the purchase, and the following frames let its result be applied.
        MessageBox.current.Answer(MessageBoxResult.Yes);
        Engine.Run(0.5f);
    }

    static T Item<T>(string id) where T : Button
    {
        // A failed cast gives null, so each comparison matches only its own list type; First
        // throws when no entry has the id.
        return Object.FindObjectsOfType<T>().First(b => (b as StoreListItem<ItemDefinition>)?.data.id == id || (b as StoreListItem<UpgradeItem>)?.data.id == id);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so the named button must be active when looked
    /// up.
    /// </summary>
    static Button Button(string name) { return GameObject.Find(name).GetComponent<Button>(); }

    /// <summary>
    /// Calling OnPointerClick directly skips raycasting, but Button still ignores the click when it
    /// is not interactable.
    /// </summary>
    static void Tap(Button button) { button.OnPointerClick(new PointerEventData(EventSystem.current)); }
}
