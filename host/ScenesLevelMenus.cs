/*
 * Registers the consumable item prefabs under Items/Objects/<name> and builds the level UI's menus
 * on top of what BuildLevelUI made. RegisterLevelMenus runs inside RegisterLevelScenes, pairing
 * each item path with a builder. BuildLevelMenus takes the GameUIManager and the HUD's virtual
 * pad. It adds gadget buttons to the pad's action panel, gives the pad's bare menu objects their
 * Button and click listener, and stores the overlay, unlock and reward views in the manager. The
 * menus and overlays start inactive through LevelView or EnergyVisionView.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The level UI's menus (in every play scene): the item menu with its list of owned consumables, the equipment menu
/// with the gadget and weapon menus and their slots, the HUD's gadget buttons, the gadget and weapon views that
/// GameUIManager names, and the item objects (Items/Objects/&lt;id&gt;) that the consumables of the item data use.
/// </summary>
public static partial class Scenes
{
    static void RegisterLevelMenus()
    {
        // Each tuple is name, amount type and amount: SmallRecovery has Absolute 1, LargeRecovery
        // Percent 0.5 and FullRecovery Percent 1, at paths such as Items/Objects/SmallRecovery.
        // The foreach variable is fresh each iteration, so each builder keeps its own tuple.
        foreach (var recovery in new[] { ("SmallRecovery", InGameItem_HPRecovery.AmountType.Absolute, 1f), ("LargeRecovery", InGameItem_HPRecovery.AmountType.Percent, 0.5f), ("FullRecovery", InGameItem_HPRecovery.AmountType.Percent, 1f) })
            Resources.Register("Items/Objects/" + recovery.Item1, () =>
            {
                var item = Add<InGameItem_HPRecovery>(recovery.Item1);
                item.recoveryAmountType = recovery.Item2;
                item.recoveryAmount = recovery.Item3;
                item.shouldCloseItemMenuAfterUsed = true;
                return item.gameObject;
            });
        // The enum's name gives both the path and the object name, e.g. Items/Objects/AttackBoost
        // for an object named AttackBoost.
        foreach (PowerBoostType boost in new[] { PowerBoostType.AttackBoost, PowerBoostType.DefenseBoost, PowerBoostType.SpeedBoost })
            Resources.Register("Items/Objects/" + boost, () =>
            {
                var item = Add<InGameItem_PowerBoost>(boost.ToString());
                item.powerBoostType = boost;
                item.shouldCloseItemMenuAfterUsed = true;
                return item.gameObject;
            });
        // The stun grenade: a blast around the player that stuns the enemies it touches.
        Resources.Register("Items/Objects/StunGrenade", () =>
        {
            var item = Add<InGameItem_OffensiveSupport>("StunGrenade");
            // The blast prefab is built once: a trigger sphere of radius 4 that deals 0 damage and
            // applies Stun for 3f, ignoring entities tagged Player.
            item.materializationPrefab = Engine.BuildAsset(() =>
            {
                var blast = Add<DamageTrigger>("StunBlast");
                blast.gameObject.AddComponent<SphereCollider>().radius = 4f;
                // The added collider's reference went into the radius assignment, so it is fetched
                // again to make it a trigger.
                blast.GetComponent<SphereCollider>().isTrigger = true;
                blast.damage = 0;
                blast.ignoreEntityTags = new System.Collections.Generic.List<EntityTag> { EntityTag.Player };
                blast.statusAilments.Add(StatusAilmentType.Stun);
                blast.statusAilmentDuration = 3f;
                return blast.gameObject;
            }).transform;
            item.shouldCloseItemMenuAfterUsed = true;
            return item.gameObject;
        });
    }

    static void BuildLevelMenus(GameUIManager ui, VirtualPadController pad)
    {
        Transform root = ui.transform;

        // The HUD: a gadget button for each gadget slot (Action2..Action4) on the player's action panel, and the buttons that open the menus.
        for (int i = 0; i < 3; i++)
        {
            // For i from 0 to 2 the objects are GadgetButton1 to GadgetButton3 with gadgetIndex 0
            // to 2; e.g. i = 1 gives GadgetButton2, buttonName Action3 and index 1.
            var button = Add<GadgetButton>("GadgetButton" + (i + 1), pad.actionPanelController.transform);
            button.buttonName = "Action" + (i + 2);
            button.gadgetIndex = i;
            button.button = button.gameObject.AddComponent<Button>();
            button.imageIcon = Add<Image>("Icon", button.transform);
            button.imageCooldownSlider = Add<Image>("Cooldown", button.transform);
        }
        // The action panel is filled after the three gadget buttons are under it.
        FillActionPanel(pad.actionPanelController);

        var items = LevelView<InGameItemMenuController>("ItemMenu", root);
        items.itemListController = Add<InGameItemMenuListController>("ItemList", items.transform);
        items.itemListController.scroller = LevelRect<ScrollRect>("Scroller", items.itemListController.transform);
        items.itemListController.itemContainer = Add<RectTransform>("Content", items.itemListController.scroller.transform);
        // The scroller's content is the same RectTransform as the list's item container, so the
        // items added there scroll.
        items.itemListController.scroller.content = (RectTransform)items.itemListController.itemContainer;
        items.itemListController.listItemPrefab = ListItemPrefab<InGameItemMenuListItem, InventoryEntry>("InGameItemListItem",
            item => item.textInventoryQuantity = Add<Text>("TextQuantity", item.transform)).GetComponent<InGameItemMenuListItem>();
        LevelButton("CloseItemMenu", items.transform, items.Close);
        // The pad's bare item menu object gets its Button here, and a tap opens this item menu.
        pad.itemMenuButton.AddComponent<Button>().onClick.AddListener(() => items.Show());

        // The equipment menu: the gadget menu (first) and the weapon menu, one open at a time.
        var equipment = LevelView<EquipmentMenuController>("EquipmentMenu", root);
        var gadgets = LevelView<GadgetMenuController>("GadgetMenu", equipment.transform);
        gadgets.panel = LevelRect<RectTransform>("Panel", gadgets.transform);
        gadgets.menuItemContainer = LevelRect<RectTransform>("Ring", gadgets.panel);
        // Only the gadget menu gets a connector line; the weapon menu has none.
        gadgets.connector = Add<UILineRenderer>("Connector", gadgets.menuItemContainer);
        gadgets.gadgetMenuDragIcon = MenuDragIcon(gadgets.panel);
        gadgets.menuItemPrefab = Engine.BuildAsset(BuildGadgetMenuItem).GetComponent<GadgetMenuItem>();
        gadgets.gadgetSlots = MenuSlots("GadgetSlot", gadgets.panel);
        gadgets.gadgetMenuButton = pad.gadgetMenuButton;
        var weapons = LevelView<WeaponMenuController>("WeaponMenu", equipment.transform);
        weapons.panel = LevelRect<RectTransform>("Panel", weapons.transform);
        weapons.menuItemContainer = LevelRect<RectTransform>("Ring", weapons.panel);
        weapons.gadgetMenuDragIcon = MenuDragIcon(weapons.panel);
        // The weapon menu shares the gadget menu's item prefab and the pad's same gadget menu
        // button object.
        weapons.menuItemPrefab = gadgets.menuItemPrefab;
        weapons.gadgetSlots = MenuSlots("WeaponSlot", weapons.panel);
        weapons.gadgetMenuButton = pad.gadgetMenuButton;
        // Array order sets SwitchMenuView's indices: 0 opens the gadget menu, 1 the weapon menu.
        equipment.menuViewControllers = new UIViewController[] { gadgets, weapons };
        LevelButton("GadgetMenuTab", equipment.transform, () => equipment.SwitchMenuView(0));
        LevelButton("WeaponMenuTab", equipment.transform, () => equipment.SwitchMenuView(1));
        LevelButton("CloseEquipmentMenu", equipment.transform, equipment.Close);
        // The pad's gadget menu object gets its Button here; a tap opens the equipment menu rather
        // than the gadget menu directly.
        pad.gadgetMenuButton.AddComponent<Button>().onClick.AddListener(() => equipment.Show());

        // The gadgets' overlays, the gadget unlock view and the reward panel.
        ui.irisViewController = EnergyVisionView<IrisViewController>("IrisView", root);
        ui.invisibleViewController = EnergyVisionView<InvisibleViewController>("InvisibleView", root);
        ui.sniperViewController = EnergyVisionView<SniperViewController>("SniperView", root);
        var unlock = LevelView<GadgetUnlockViewController>("GadgetUnlockView", root);
        unlock.textGadgetName = Add<Text>("TextGadgetName", unlock.transform);
        unlock.imageGadgetIcon = Add<Image>("ImageGadgetIcon", unlock.transform);
        LevelButton("CloseGadgetUnlock", unlock.transform, unlock.Close);
        ui.gadgetUnlockViewController = unlock;
        var reward = LevelView<ItemRewardHUDPanel>("ItemRewardPanel", root);
        reward.textReward = Add<Text>("TextReward", reward.transform);
        // The reward panel closes on its own, like the ready view in BuildLevelUI.
        reward.autoClose = true;
        ui.itemRewardPanel = reward;
    }

    static GameObject BuildGadgetMenuItem()
    {
        // Made with a null parent, so it is a root object, serving as the asset template.
        var item = LevelRect<GadgetMenuItem>("GadgetMenuItem", null);
        item.imageIcon = Add<Image>("Icon", item.transform);
        item.selectionIndicator = new GameObject("Selection");
        item.equippedIndicator = new GameObject("Equipped");
        item.lockIndicator = new GameObject("Lock");
        foreach (GameObject part in new[] { item.selectionIndicator, item.equippedIndicator, item.lockIndicator }) part.transform.SetParent(item.transform, false);
        return item.gameObject;
    }

    static GadgetMenuDragIcon MenuDragIcon(Transform parent)
    {
        var icon = LevelRect<GadgetMenuDragIcon>("DragIcon", parent);
        icon.imageIcon = Add<Image>("Icon", icon.transform);
        // The drag icon starts hidden.
        icon.gameObject.SetActive(false);
        return icon;
    }

    static GadgetSlot[] MenuSlots(string name, Transform parent)
    {
        // Three slots per menu, named name1 to name3 with gadgetIndex 0 to 2; e.g. WeaponSlot2 has
        // index 1.
        var slots = new GadgetSlot[3];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = LevelRect<GadgetSlot>(name + (i + 1), parent);
            slots[i].gadgetIndex = i;
            slots[i].imageIcon = Add<Image>("Icon", slots[i].transform);
        }
        return slots;
    }

    static T EnergyVisionView<T>(string name, Transform parent) where T : EnergyVisionViewController
    {
        T view = Add<T>(name, parent);
        // Each overlay gets its own Animator and starts inactive like the other views.
        view.animator = view.gameObject.AddComponent<Animator>();
        view.gameObject.SetActive(false);
        return view;
    }
}
