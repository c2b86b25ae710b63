using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The level UI's menus, after the store: the Small Recovery bought there used from the item menu in level 1, and in
/// Mission Merdeka 2017 Alicia's lightning ball put in a slot from the gadget menu and fired from its HUD button, and
/// the weapon menu of the equipment menu.
/// </summary>
public static partial class Program
{
    static void RunLevelMenuJobs()
    {
        if (Scenes.current != ProjectConstants.Scenes.LEVEL_SELECTION) return;
        RunItemMenuJob();
        RunGadgetMenuJob();
        RunYoyoGadgetsJob();
    }

    static string ItemStock(string itemId)
    {
        InventoryEntry entry = GameDataManager.gameData.playerInventory.GetItem(itemId);
        return itemId + " " + (entry != null ? entry.quantity : 0);
    }

    /// <summary>Level 1: hit by a soldier, the player opens the item menu and taps Small Recovery; then the goal, and the saved stock.</summary>
    static void RunItemMenuJob()
    {
        Scenes.Press("World1");
        Engine.Run(0.5f);
        if (!ChooseLevel(1)) return;
        StartLevel();
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        var soldier = GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier_Baton>();
        soldier.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        for (int i = 0; i < 300 && !(soldier.stateMachine.currentState is EnemyCodeSoldierState_Baton_Attack); i++) Engine.Step(1f / 30f);
        SwingAt(soldier, PlayerCollider);
        Engine.Run(1f);
        Console.WriteLine("Item menu: " + soldier.name + " hit the player: hp " + player.hp + "/" + player.hpMax + "; " + ItemStock("SmallRecovery"));

        Scenes.Tap("ItemMenuButton");
        Engine.Run(0.5f);
        var menu = InGameItemMenuController.instance;
        var items = UnityEngine.Object.FindObjectsOfType<InGameItemMenuListItem>().OrderBy(i => i.transform.GetSiblingIndex()).ToList();
        Console.WriteLine("Item menu " + menu.viewState + " (paused " + GameManager.instance.isPaused + "): "
            + string.Join(", ", items.Select(i => i.textName.text + " x" + i.textInventoryQuantity.text)));
        Scenes.Tap(items.First(i => i.data.itemId == "SmallRecovery"));
        Engine.Run(0.5f);
        Console.WriteLine("Item menu: used Small Recovery: hp " + player.hp + "/" + player.hpMax + ", " + ItemStock("SmallRecovery") + ", menu " + menu.viewState
            + " (paused " + GameManager.instance.isPaused + ")");
        Scenes.Tap("ItemMenuButton");
        Engine.Run(0.5f);
        Scenes.Tap(UnityEngine.Object.FindObjectsOfType<InGameItemMenuListItem>().First(i => i.data.itemId == "AttackBoost"));
        Engine.Run(0.5f);
        Console.WriteLine("Item menu: used Attack Boost: attack boosted " + player.statusEffectController.HasEffect<StatusEffect_AttackBoost>() + ", " + ItemStock("AttackBoost"));

        PlayToGoal(0);
        ShowResult();
        Console.WriteLine("Item menu: saved SmallRecovery " + SavedGame().playerInventory.GetItem("SmallRecovery").quantity);
        Scenes.Tap("ResultQuit");
        Scenes.RunUntil(ProjectConstants.Scenes.LEVEL_SELECTION);
    }

    static string Slots(PlayerEntity player)
    {
        return string.Join("/", Enumerable.Range(0, 3).Select(i => player.actionController.GetEquippedGadget(i)).Select(g => g == null ? "empty" : g.gadgetId.ToString()));
    }

    /// <summary>The gadget menu's ring as it reads: each gadget, locked or equipped.</summary>
    static string Ring(GadgetMenuItem[] items)
    {
        return string.Join(", ", items.Select(i => i.gadgetId + (i.isLocked ? " (locked)" : "") + (i.isEquipped ? " (equipped)" : "")));
    }

    /// <summary>A player's drag of a menu ring's item onto a slot.</summary>
    public static void DragToSlot(GadgetMenuItem item, GadgetSlot slot)
    {
        var drag = new PointerEventData(EventSystem.current) { pointerDrag = item.gameObject, position = new Vector2(100f, 100f) };
        item.OnBeginDrag(drag);
        item.OnDrag(drag);
        slot.OnDrop(drag);
        item.OnEndDrag(drag);
        Engine.Run(0.3f);
    }

    /// <summary>
    /// Mission Merdeka 2017's ambush, Alicia in control: the gadget menu from the HUD, her lightning ball dragged into
    /// the third slot, the weapon menu's tab, then the lightning ball fired from the third
    /// gadget button at a soldier.
    /// </summary>
    static void RunGadgetMenuJob()
    {
        if (!StartMissionMerdeka2017(0)) return;
        PlayerEntity alicia = PlayerCharactersManager.instance.selectedPlayer;
        Console.WriteLine("Gadget menu: player " + alicia.characterId + ", slots " + Slots(alicia));
        Scenes.Tap("GadgetMenuButton");
        Engine.Run(0.5f);
        var menu = GadgetMenuController.instance;
        var items = menu.menuItemContainer.GetComponentsInChildren<GadgetMenuItem>();
        Console.WriteLine("Gadget menu " + menu.viewState + " (paused " + GameManager.instance.isPaused + "): "
            + Ring(items));
        DragToSlot(items.First(i => i.gadgetId == GadgetId.LightningBall), menu.gadgetSlots[2]);
        Console.WriteLine("Gadget menu: LightningBall dropped on slot 3: slots " + Slots(alicia) + ", saved slots "
            + string.Join("/", GameDataManager.gameData.GetPlayerStatsData(CharacterId.Alicia).equippedGadgets));

        Scenes.Tap("WeaponMenuTab");
        Engine.Run(0.5f);
        var weapons = UnityEngine.Object.FindObjectOfType<WeaponMenuController>();
        Console.WriteLine("Weapon menu " + weapons.viewState + " (paused " + GameManager.instance.isPaused + "), gadget menu " + menu.viewState + ": ring "
            + string.Join(", ", weapons.menuItemContainer.GetComponentsInChildren<GadgetMenuItem>().Select(i => i.gadgetId))
            + "; weapon " + alicia.actionController.equippedWeapon.weaponId);
        Scenes.Tap("CloseEquipmentMenu");
        Engine.Run(0.5f);
        var buttons = UnityEngine.Object.FindObjectsOfType<GadgetButton>().OrderBy(b => b.gadgetIndex).ToList();
        Console.WriteLine("Equipment menu closed (paused " + GameManager.instance.isPaused + "): HUD gadget buttons "
            + string.Join(", ", buttons.Select(b => b.buttonName + (b.imageIcon.gameObject.activeSelf ? " icon" : " empty"))));

        // The third gadget button held and released: the lightning ball flies, and reaches a soldier of the ambush.
        var soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Where(e => !e.isDestroyed).OrderBy(e => e.name).First();
        float energy = alicia.energy;
        buttons[2].OnPointerDown();
        Engine.Run(0.3f);
        buttons[2].OnPointerUp();
        Engine.Step(1f / 30f);
        var ball = UnityEngine.Object.FindObjectsOfType<LightningBall>().FirstOrDefault(p => !p.isDestroyed && p.ownerEntity == alicia);
        Console.WriteLine("Gadget button 3: " + (ball != null ? "lightning ball fired" : "nothing fired") + ", energy " + energy.ToString("0") + " -> " + alicia.energy.ToString("0"));
        if (ball != null)
        {
            for (int i = 0; i < 30 && (ball.transform.position - soldier.transform.position).magnitude > 1.5f; i++) Engine.Step(1f / 30f);
            ball.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider, SendMessageOptions.DontRequireReceiver);
            Console.WriteLine("Lightning ball hit " + soldier.name + ": hp " + soldier.hp + (soldier.isImmobilize ? " (paralyzed)" : ""));
        }
        Engine.Run(0.5f);
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Scenes.Tap("Quit");
        Scenes.RunUntil(ProjectConstants.Scenes.LEVEL_SELECTION);
    }
}
