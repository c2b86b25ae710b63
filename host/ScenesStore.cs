/*
 * Builds the store scene when the STORE scene loads, and the level pass purchase panel when its
 * resource path is asked for. AddIAPManager builds the in-app product catalogue. In the store, one
 * currency panel and one character selection panel are built first. AddList then hands those same
 * two panels to each of the three item pages (upgrades, costumes, items), so all pages share them.
 * Each page's list entries come from a prefab that ListItemPrefab builds from common parts plus a
 * per-page callback. The in-app page gets its own product list and entry prefab, and a back button
 * closes the scene's build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The store scene (upgrades, costumes, items and the in-app store) and the level pass purchase panel.</summary>
public static partial class Scenes
{
    static partial void RegisterStoreScenes()
    {
        // BuildStore runs for the STORE scene, and the purchase panel is built on demand under the
        // "UI/LevelPassPurchasePanel" resource path.
        SceneManager.Register(ProjectConstants.Scenes.STORE, BuildStore);
        Resources.Register("UI/LevelPassPurchasePanel", BuildLevelPassPurchasePanel);
    }

    /// <summary>The IAP manager with its catalogue: a cron pack and the level passes of the level pass data.
    /// It outlives scene loads; a second one destroys itself.</summary>
    public static IAPManager AddIAPManager()
    {
        var manager = Add<IAPManager>("IAPManager");
        manager.productContentHandler = manager.gameObject.AddComponent<CustomIAPProductContentHandler>();
        // The catalogue starts with the single consumable cron pack (value 10000, currency
        // category); its group id equals its product id.
        var products = new List<IAPProductInfo>
        {
            new IAPProductInfo { productId = "cron_10000", productGroupId = "cron_10000", name = "10000 CR", icon = "IconCR",
                productType = ProductType.Consumable, productCategory = IAPProductCategory.Currency, value = 10000 },
        };
        // Each level pass becomes one non-consumable product with no icon or value, named after
        // its world; for example, a pass for world 2 is named "Level Pass World 2".
        foreach (LevelPassInfo pass in LevelInfoManager.GetLevelPassInfoList())
            products.Add(new IAPProductInfo { productId = pass.productId, productGroupId = pass.productId, name = "Level Pass World " + pass.world,
                productType = ProductType.NonConsumable, productCategory = IAPProductCategory.LevelPass });
        // Catalogue order is the cron pack first, then the passes in the order
        // GetLevelPassInfoList returns them.
        manager.productInfoList = products.ToArray();
        return manager;
    }

    static void BuildStore()
    {
        var currency = Add<StoreCurrencyPanelController>("StoreCurrencyPanel");
        currency.textCurrency = Add<Text>("TextCurrency", currency.transform);
        var crons = Add<InputField>("InputCrons", currency.transform);
        // Each edit passes the InputField itself to SetCrons rather than the new text, so SetCrons
        // reads the field's current contents.
        crons.onValueChanged.AddListener(text => currency.SetCrons(crons));

        var players = Add<StorePlayerSelectionPanelController>("StorePlayerSelectionPanel");
        players.selectedPlayerToggleButtonPositioner = StoreObject("SelectedPlayerPositioner", players.transform).transform;
        var toggles = new List<PlayerToggleButton>();
        // Enum.GetValues lists the ids in ascending order of their underlying values. That order
        // becomes the toggle order, with one toggle per id except Undefined.
        foreach (CharacterId id in Enum.GetValues(typeof(CharacterId)))
        {
            if (id == CharacterId.Undefined) continue;
            var toggle = Add<PlayerToggleButton>("Player" + id, players.transform);
            toggle.playerId = id;
            toggle.icon = Add<Image>("Icon", toggle.transform);
            toggles.Add(toggle);
        }
        players.playerToggleButtons = toggles.ToArray();

        // Upgrades
        var upgradePanel = Add<UpgradePanelController>("UpgradePanel");
        // Each upgrade entry's level meter uses its own transform as the slot container. Its slot
        // prefab is a separate asset holding a ValueMeterSlot with an Image.
        AddList<UpgradeItemListController, UpgradeItem>(upgradePanel, currency, players, ListItemPrefab<UpgradeListItem, UpgradeItem>("UpgradeListItem", item =>
        {
            item.levelMeter = Add<ValueMeter>("LevelMeter", item.transform);
            item.levelMeter.slotContainer = item.levelMeter.transform;
            item.levelMeter.slotPrefab = Engine.BuildAsset(() =>
            {
                var slot = Add<ValueMeterSlot>("LevelSlot");
                slot.image = slot.gameObject.AddComponent<Image>();
                return slot.gameObject;
            }).GetComponent<ValueMeterSlot>();
        }));
        // Each page's details panel is a child of that page, and the page holds it as a GameObject
        // rather than as the typed controller.
        var upgradeDetails = Add<UpgradeItemDetailsPanelController>("UpgradeDetailsPanel", upgradePanel.transform);
        upgradePanel.detailsPanelControllerObject = upgradeDetails.gameObject;
        upgradeDetails.icon = Add<Image>("Icon", upgradeDetails.transform);
        upgradeDetails.textName = Add<Text>("TextName", upgradeDetails.transform);
        upgradeDetails.textCost = Add<Text>("TextCost", upgradeDetails.transform);
        upgradeDetails.textDescription = Add<Text>("TextDescription", upgradeDetails.transform);
        upgradeDetails.labelMaxLevel = StoreObject("LabelMaxLevel", upgradeDetails.transform);
        upgradeDetails.buttonUpgrade = Add<Button>("ButtonUpgrade", upgradeDetails.transform);
        upgradeDetails.buttonUpgrade.onClick.AddListener(upgradeDetails.Upgrade);
        upgradePanel.levelUpPanelController = Add<UIViewController>("LevelUpPanel", upgradePanel.transform);
        // The level-up panel starts inactive, so it stays hidden until the upgrade page shows it.
        upgradePanel.levelUpPanelController.gameObject.SetActive(false);

        // Costumes
        var costumePanel = Add<CostumePanelController>("CostumePanel");
        AddList<CostumeListController, ItemDefinition>(costumePanel, currency, players, ListItemPrefab<CostumeListItem, ItemDefinition>("CostumeListItem", item =>
        {
            item.iconEquipped = StoreObject("IconEquipped", item.transform);
            item.iconLocked = StoreObject("IconLocked", item.transform);
            item.textPrice = Add<Text>("TextPrice", item.transform);
        }));
        var costumeDetails = Add<CostumeDetailsPanelController>("CostumeDetailsPanel", costumePanel.transform);
        costumePanel.detailsPanelControllerObject = costumeDetails.gameObject;
        costumeDetails.costumePreview_Normal = Add<Image>("PreviewNormal", costumeDetails.transform);
        costumeDetails.costumePreview_Locked = Add<Image>("PreviewLocked", costumeDetails.transform);
        costumeDetails.costumePreview_Glow = Add<Image>("PreviewGlow", costumeDetails.transform);
        costumeDetails.pricePanel = StoreObject("PricePanel", costumeDetails.transform);
        costumeDetails.textPrice = Add<Text>("TextPrice", costumeDetails.pricePanel.transform);
        costumeDetails.buttonBuy = Add<Button>("ButtonBuyCostume", costumeDetails.transform);
        costumeDetails.buttonBuy.onClick.AddListener(costumeDetails.Buy);
        costumeDetails.buttonEquip = Add<Button>("ButtonEquipCostume", costumeDetails.transform);
        costumeDetails.buttonEquip.onClick.AddListener(costumeDetails.Equip);
        costumeDetails.previewEffect = Add<ParticleSystem>("PreviewEffect", costumeDetails.transform);
        costumeDetails.projectorGlow = Add<Image>("ProjectorGlow", costumeDetails.transform);
        costumeDetails.overlayPanel = Add<CanvasGroup>("OverlayPanel", costumeDetails.transform);
        // The unlock panel uses its own transform as its panel. Its character object is parented
        // to the costume page, not to the unlock panel, so deactivating the unlock panel below
        // leaves the character active.
        var unlock = Add<CostumeUnlockPanelController>("CostumeUnlockPanel", costumePanel.transform);
        unlock.panel = unlock.transform;
        unlock.characterPlaceholder = StoreObject("CharacterPlaceholder", unlock.transform).transform;
        unlock.character = StoreObject("Character", costumePanel.transform).transform;
        Add<Button>("ButtonCloseCostumeUnlock", unlock.transform).onClick.AddListener(unlock.Close);
        unlock.gameObject.SetActive(false);
        // The details panel gets the unlock panel after the unlock panel is fully built and
        // deactivated.
        costumeDetails.costumeUnlockPanelController = unlock;

        // Items
        var itemPanel = Add<ConsumableItemPanelController>("ConsumableItemPanel");
        AddList<ConsumableItemListController, ItemDefinition>(itemPanel, currency, players, ListItemPrefab<ConsumableItemListItem, ItemDefinition>("ConsumableListItem", item =>
        {
            item.textPrice = Add<Text>("TextPrice", item.transform);
        }));
        var itemDetails = Add<ConsumableItemDetailsPanelController>("ConsumableItemDetailsPanel", itemPanel.transform);
        itemPanel.detailsPanelControllerObject = itemDetails.gameObject;
        itemDetails.icon = Add<Image>("Icon", itemDetails.transform);
        itemDetails.textName = Add<Text>("TextName", itemDetails.transform);
        itemDetails.textPrice = Add<Text>("TextPrice", itemDetails.transform);
        itemDetails.textDescription = Add<Text>("TextDescription", itemDetails.transform);
        itemDetails.textStock = Add<Text>("TextStock", itemDetails.transform);
        itemDetails.buttonBuy = Add<Button>("ButtonBuyItem", itemDetails.transform);
        itemDetails.buttonBuy.onClick.AddListener(itemDetails.Buy);

        // In-app store
        var iapPanel = Add<IAPStorePanelController>("IAPStorePanel");
        // The prompt format takes two arguments: {0} is the product and {1} the price.
        iapPanel.purhcasePromptMessageFormat = "Buy {0} for {1}?";
        iapPanel.buttonRestorePurchase = Add<Button>("ButtonRestorePurchase", iapPanel.transform);
        iapPanel.buttonRestorePurchase.onClick.AddListener(iapPanel.RestorePurchase);
        iapPanel.restorePurchaseLoadingPanel = StoreObject("RestorePurchaseLoadingPanel", iapPanel.transform);
        // The restore loading panel starts hidden; only its GameObject is kept, so the panel shows
        // it by activating it.
        iapPanel.restorePurchaseLoadingPanel.SetActive(false);
        var productList = Add<IAPStoreProductListController>("ProductList", iapPanel.transform);
        productList.scroller = productList.gameObject.AddComponent<ScrollRect>();
        // Product entries are placed directly under the list's own transform, which also carries
        // the ScrollRect.
        productList.listItemContainer = productList.transform;
        productList.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<IAPStoreProductListItem>("ProductListItem");
            item.textProductName = Add<Text>("TextProductName", item.transform);
            item.pricePanel = StoreObject("PricePanel", item.transform);
            item.textProductPrice = Add<Text>("TextProductPrice", item.pricePanel.transform);
            // The original-price label sits inside the price panel, and its text sits inside that
            // label, so hiding either parent also hides the text.
            item.labelOriginalPrice = StoreObject("LabelOriginalPrice", item.pricePanel.transform);
            item.textOriginalPrice = Add<Text>("TextOriginalPrice", item.labelOriginalPrice.transform);
            item.productIcon = Add<Image>("ProductIcon", item.transform);
            item.buttonBuy = Add<Button>("ButtonBuy", item.transform);
            item.labelSoldOut = StoreObject("LabelSoldOut", item.transform);
            return item.gameObject;
        }).GetComponent<IAPStoreProductListItem>();
        iapPanel.productListController = productList;

        // The back button carries only the component that returns to the previous scene.
        Add<Button>("ButtonBack").gameObject.AddComponent<GoToPreviousSceneOnClick>();
    }

    /// <summary>Wires a store page to the shared currency and character panels and gives it its item list.</summary>
    static TList AddList<TList, T>(StorePanelController<T> panel, StoreCurrencyPanelController currency, StorePlayerSelectionPanelController players, GameObject itemPrefab)
        where TList : StoreItemListController<T> where T : class
    {
        // Every page that goes through AddList receives the same currency and character selection
        // panels.
        panel.storeCurrencyPanelController = currency;
        panel.storePlayerSelectionPanelController = players;
        // The list is named "ItemList" under the page. Its ScrollRect is on the same object, and
        // entries go under the list's own transform.
        var list = Add<TList>("ItemList", panel.transform);
        list.scroller = list.gameObject.AddComponent<ScrollRect>();
        list.itemContainer = list.transform;
        list.listItemPrefab = itemPrefab;
        // Like the details panel, the page holds its list as a GameObject.
        panel.itemListControllerObject = list.gameObject;
        return list;
    }

    /// <summary>A store list entry prefab: icon, name, selection highlight and glow, plus what <paramref name="extra"/> adds.</summary>
    static GameObject ListItemPrefab<TItem, T>(string name, Action<TItem> extra) where TItem : StoreListItem<T> where T : class
    {
        // All entries get the common parts before extra runs, so extra can rely on icon, name,
        // highlight, glow and canvas group being set; a null extra throws NullReferenceException
        // when the prefab is built.
        return Engine.BuildAsset(() =>
        {
            var item = Add<TItem>(name);
            item.icon = Add<Image>("Icon", item.transform);
            item.textName = Add<Text>("TextName", item.transform);
            item.selectionHighlight = Add<Image>("SelectionHighlight", item.transform);
            item.glow = Add<Image>("Glow", item.transform);
            // The glow flash curve rises linearly from 0 at time 0 to 1 at time 1.
            item.glowFlashCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
            extra(item);
            return item.gameObject;
        });
    }

    /// <summary>
    /// Returns a bare GameObject that has only its Transform. Passing false to SetParent keeps its
    /// local position, rotation and scale relative to the parent.
    /// </summary>
    static GameObject StoreObject(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The level pass purchase panel: a banner, a price shown through a {0} price format, success
    /// and failure messages, and the purchase and restore buttons. It starts inactive.
    /// </summary>
    static GameObject BuildLevelPassPurchasePanel()
    {
        var panel = Add<LevelPassPurchasePanelController>("LevelPassPurchasePanel");
        panel.imageBanner = Add<Image>("Banner", panel.transform);
        panel.textPriceFormat = "Buy for {0}";
        panel.textPrice = Add<Text>("TextPrice", panel.transform);
        panel.messagePurchaseSucceeded = "Purchase successful. The levels are unlocked.";
        panel.messagePurchaseFailed = "Purchase failed.";
        // The buttons are bound to the panel's Purchase and RestorePurchase by method name, in the
        // same way as the rate-app panel's buttons.
        Add<Button>("ButtonPurchase", panel.transform).onClick.AddPersistentListener(panel, "Purchase");
        Add<Button>("ButtonRestorePurchase", panel.transform).onClick.AddPersistentListener(panel, "RestorePurchase");
        panel.gameObject.SetActive(false);
        return panel.gameObject;
    }
}
