using System;
using System.Linq;
using UnityEngine;

/// <summary>The gadgets used in the jobs (their prefabs: host/ScenesGadgets.cs), and Ali's yoyo shield and yoyo hook in a level.</summary>
public static partial class Program
{
    /// <summary>
    /// A soldier of the horde reaches Bakar by the flag and swings at him: hurt, Bakar may raise his plasma shield (his
    /// ForceBarrier gadget), and the soldier's next swing does not pass it.
    /// </summary>
    static void SwingAtBakar(EnemyCodeSoldier_Baton soldier)
    {
        if (soldier == null) return;
        PlayerEntity bakar = PlayerCharactersManager.instance.GetPlayer(CharacterId.Bakar);
        for (float t = 0f; t < 20f && (soldier.transform.position - bakar.transform.position).magnitude > 3f; t += 1f / 30f) Engine.Step(1f / 30f);
        float distance = (soldier.transform.position - bakar.transform.position).magnitude;
        int hurt = 0;
        bakar.HurtEvent += (entity, attacker) => hurt++;
        for (int swings = 0; swings < 60 && !bakar.invulnerable; swings++)
        {
            SwingAt(soldier, bakar.mainCollider);
            Engine.Run(bakar.hurtDuration + 0.1f);
        }
        Barrier barrier = bakar.GetComponentInChildren<Barrier>();
        Console.WriteLine("Merdeka 2018: " + soldier.name.Replace("(Clone)", "") + " (" + distance.ToString("0.0") + " m away) hit Bakar " + hurt + " times: plasma shield "
            + (barrier != null && barrier.gameObject.activeInHierarchy ? "raised" : "down") + ", energy " + (int)bakar.energy);
        int hurtBefore = hurt;
        SwingAt(soldier, bakar.mainCollider);
        Console.WriteLine("Merdeka 2018: the next swing at Bakar " + (hurt > hurtBefore ? "hurt him" : "was blocked by his shield"));
    }

    /// <summary>
    /// The player throws the fire bomb of gadget slot <paramref name="slot"/> once the nearest target her weapon sees is within
    /// a throw; where it reaches a soldier it hits him and bursts.
    /// </summary>
    static void ThrowFireBomb(int slot)
    {
        var actions = (PlayerActionController)PlayerCharactersManager.instance.selectedPlayer.actionController;
        Transform target = actions.equippedWeapon.nearestTarget;
        for (float t = 0f; t < 10f && (target == null || (target.position - actions.transform.position).magnitude > 4.5f); t += 1f / 30f)
        {
            Engine.Step(1f / 30f);
            target = actions.equippedWeapon.nearestTarget;
        }
        actions.OnSecondaryActionButtonDown(slot);
        Engine.Step(1f / 30f);
        actions.OnSecondaryActionButtonUp(slot);
        FireBomb bomb = UnityEngine.Object.FindObjectsOfType<FireBomb>().FirstOrDefault(b => !b.isDestroyed && b.ownerEntity == actions.playerEntity);
        while (bomb != null && !bomb.isDestroyed && bomb.gameObject.activeInHierarchy)
        {
            EnemyCodeSoldier soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>()
                .FirstOrDefault(e => !e.isDestroyed && (bomb.transform.position - e.transform.position).magnitude < 1.5f);
            if (soldier != null)
            {
                int hp = soldier.hp;
                string name = soldier.name;
                bomb.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider, SendMessageOptions.DontRequireReceiver);
                Engine.Run(0.5f);
                Console.WriteLine(actions.playerEntity.characterId + "'s FireBomb hit " + name + " and burst: hp " + hp + " -> " + soldier.hp
                    + (soldier.isDestroyed ? " (destroyed)" : ""));
                return;
            }
            Engine.Step(1f / 30f);
        }
        Console.WriteLine(actions.playerEntity.characterId + "'s FireBomb " + (bomb == null ? "was not thrown" : "reached no soldier"));
    }

    /// <summary>
    /// Level 4 (its gadget portals): Ali unlocks his yoyo shield and yoyo hook at their portals and drags them into the first
    /// two slots of the gadget menu; from the HUD's gadget buttons he holds the shield up against the soldier his weapon locks
    /// onto, hooks the hook point (pulled to it), then runs at a soldier and hooks him (stunned and pulled in).
    /// </summary>
    static void RunYoyoGadgetsJob()
    {
        Scenes.Press("World1");
        Engine.Run(0.5f);
        if (!ChooseLevel(Scenes.YoyoGadgetPortalsLevel)) return;
        StartLevel();
        PlayerEntity ali = PlayerCharactersManager.instance.selectedPlayer;
        foreach (GadgetPortal portal in UnityEngine.Object.FindObjectsOfType<GadgetPortal>().OrderBy(p => p.transform.position.x)) UseGadgetPortal(portal);
        Scenes.Tap("GadgetMenuButton");
        Engine.Run(0.5f);
        var menu = GadgetMenuController.instance;
        var items = menu.menuItemContainer.GetComponentsInChildren<GadgetMenuItem>();
        DragToSlot(items.First(i => i.gadgetId == GadgetId.YoyoShield), menu.gadgetSlots[0]);
        DragToSlot(items.First(i => i.gadgetId == GadgetId.YoyoHook), menu.gadgetSlots[1]);
        Scenes.Tap("CloseEquipmentMenu");
        Engine.Run(0.5f);
        Console.WriteLine("Gadget menu: YoyoShield and YoyoHook dropped on slots 1 and 2: slots " + Slots(ali));
        var buttons = UnityEngine.Object.FindObjectsOfType<GadgetButton>().OrderBy(b => b.gadgetIndex).ToList();

        // The shield held up for two seconds: it turns to the target of his lock-on, the nearest soldier.
        var shield = (YoyoShieldGadget)ali.actionController.GetEquippedGadget(0);
        var nearest = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().OrderBy(e => (e.transform.position - ali.transform.position).magnitude).First();
        buttons[0].OnPointerDown();
        Engine.Run(2f);
        Transform target = ali.actionController.lockOnController.currentTarget;
        Console.WriteLine("Yoyo Shield held 2 s: " + (shield.yoyoShield.gameObject.activeSelf ? "up" : "down") + ", locked onto " + (target != null ? target.name : "nothing")
            + " (nearest soldier " + nearest.name + "), facing it " + Vector3.Angle(shield.yoyoShield.transform.forward, nearest.transform.position - shield.transform.position).ToString("0") + " degrees off");
        buttons[0].OnPointerUp();
        Engine.Step(1f / 30f);
        Console.WriteLine("Yoyo Shield released: " + (shield.yoyoShield.gameObject.activeSelf ? "up" : "down"));

        // The hook at the hook point: Ali is pulled to it.
        Vector3 from = ali.transform.position;
        Transform point = GameObject.Find("HookPoint").transform;
        FireYoyoHook(buttons[1], point.GetComponent<Collider>());
        Console.WriteLine("Yoyo Hook at HookPoint " + point.position + ": Ali pulled from " + from + " to " + ali.transform.position);

        // He runs at the soldier, the hook point behind him, and hooks him: stunned, the soldier is pulled to him.
        var soldier = GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier>();
        RunTo(soldier.transform, 4f);
        float distance = (soldier.transform.position - ali.transform.position).magnitude;
        FireYoyoHook(buttons[1], soldier.mainCollider, 0.3f);
        Console.WriteLine("Yoyo Hook at " + soldier.name + " (" + distance.ToString("0.0") + " m away): stunned "
            + soldier.statusEffectController.HasEffect<StatusEffect_Stun>() + ", pulled to " + (soldier.transform.position - ali.transform.position).magnitude.ToString("0.0") + " m");
        Engine.Run(1f);
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Scenes.Tap("Quit");
        Scenes.RunUntil(ProjectConstants.Scenes.LEVEL_SELECTION);
    }

    /// <summary>The player, at the portal, uses it with the action button: the gadget unlock view is shown, then closed (and the
    /// gadget menu's tutorial after it).</summary>
    static void UseGadgetPortal(GadgetPortal portal)
    {
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        var action = UnityEngine.Object.FindObjectOfType<PrimaryActionButton>();
        player.actionController.interactionTrigger.gameObject.SendMessage("OnTriggerEnter", portal.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        action.OnPointerDown();
        Engine.Step(1f / 30f);
        action.OnPointerUp();
        Engine.Run(1f);
        var view = GameUIManager.instance.gadgetUnlockViewController;
        Console.WriteLine(portal.name + ": unlock view " + view.viewState + " (" + view.textGadgetName.text + ", paused " + GameManager.instance.isPaused + ")");
        Scenes.Tap("CloseGadgetUnlock");
        Engine.Run(0.5f);
        if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown)
        {
            Console.WriteLine("Tutorial shown: closed");
            Scenes.Tap("TutorialClose");
            Engine.Run(0.5f);
        }
        Console.WriteLine(portal.name + ": " + portal.gadgetId + " unlocked " + GameDataManager.gameData.IsGadgetUnlocked(portal.gadgetId) + " (paused " + GameManager.instance.isPaused + ")");
    }

    /// <summary>The player runs to the portal of <paramref name="id"/>, uses it and, from the HUD's gadget menu, drags the gadget
    /// onto slot <paramref name="slot"/>.</summary>
    static void UnlockAndEquip(GadgetId id, int slot)
    {
        GadgetPortal portal = UnityEngine.Object.FindObjectsOfType<GadgetPortal>().First(p => p.gadgetId == id);
        RunTo(portal.transform, 0.5f);
        UseGadgetPortal(portal);
        Scenes.Tap("GadgetMenuButton");
        Engine.Run(0.5f);
        var menu = GadgetMenuController.instance;
        DragToSlot(menu.menuItemContainer.GetComponentsInChildren<GadgetMenuItem>().First(i => i.gadgetId == id), menu.gadgetSlots[slot]);
        Scenes.Tap("CloseEquipmentMenu");
        Engine.Run(0.5f);
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        Console.WriteLine("Gadget menu: " + id + " dropped on slot " + (slot + 1) + ": " + player.characterId + "'s slots " + Slots(player));
    }

    /// <summary>The yoyo hook thrown from <paramref name="button"/>: where the hook reaches <paramref name="target"/>, it touches it; then
    /// <paramref name="seconds"/> of the pull.</summary>
    public static void FireYoyoHook(GadgetButton button, Collider target, float seconds = 1f)
    {
        var player = PlayerCharactersManager.instance.selectedPlayer;
        Transform hook = ((YoyoHookGadget)player.actionController.GetEquippedGadget(button.gadgetIndex)).hookStringController.hook;
        button.OnPointerDown();
        Engine.Step(1f / 30f);
        button.OnPointerUp();
        for (int i = 0; i < 60 && hook.gameObject.activeSelf && (hook.position - target.transform.position).magnitude > 1f; i++) Engine.Step(1f / 30f);
        if (hook.gameObject.activeSelf) hook.gameObject.SendMessage("OnTriggerEnter", target, SendMessageOptions.DontRequireReceiver);
        Engine.Run(seconds);
    }

    /// <summary>The player runs on the stick toward <paramref name="target"/> until he is within <paramref name="distance"/> of it.</summary>
    public static void RunTo(Transform target, float distance)
    {
        Transform player = PlayerCharactersManager.instance.selectedPlayer.transform;
        VirtualJoystick stick = ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
        for (float t = 0f; t < 5f && (target.position - player.position).magnitude > distance; t += 1f / 30f)
        {
            Vector3 run = (target.position - player.position).normalized;
            stick.axis = new Vector2(run.x, run.z);
            Engine.Step(1f / 30f);
        }
        stick.axis = Vector2.zero;
    }

    /// <summary>Mission Merdeka 2018's entrance hooks, each hookable or not.</summary>
    static string EntranceHooks()
    {
        return string.Join(", ", UnityEngine.Object.FindObjectsOfType<HookableObject>().Where(h => h.name.StartsWith("EntranceHook")).OrderBy(h => h.name)
            .Select(h => h.name + (h.isHookable ? " hookable" : " unhookable")));
    }
}
