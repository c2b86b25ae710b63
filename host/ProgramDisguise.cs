using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The suits' gadgets found at portals (host/ScenesDisguise.cs): Ali's hover suit over the gap of level 6, Roza's curve bullet
/// that hits nothing in her ranked mission, and Lanbetec's camouflage suit and holo landmine in Mission Merdeka 2018's siege.
/// </summary>
public static partial class Program
{
    static GadgetButton HudGadgetButton(int slot)
    {
        return UnityEngine.Object.FindObjectsOfType<GadgetButton>().First(b => b.gadgetIndex == slot);
    }

    static string Where(PlayerEntity player)
    {
        return "at z " + player.transform.position.z.ToString("0.0") + ", height " + player.transform.position.y.ToString("0.0") + ", hovering "
            + player.characterController.isHovering + ", grounded " + player.characterController.isGrounded;
    }

    /// <summary>
    /// Level 6: Ali unlocks his hover suit at its portal and puts it on his third slot. Held from its HUD button at the edge
    /// of the gap before the goal, with the stick forward, it lifts him and keeps him in the air over the gap; it ends and he
    /// lands on the ground beyond it. Held again and let go in the air, it ends at the release and he drops.
    /// </summary>
    static void RunHoverSuitJob()
    {
        BackToModePicker();
        Scenes.Press("World1");
        Engine.Run(0.5f);
        if (!ChooseLevel(Scenes.HoverSuitPortalLevel)) return;
        StartLevel();
        PlayerEntity ali = PlayerCharactersManager.instance.selectedPlayer;
        UnlockAndEquip(GadgetId.HoverSuit, 2);
        Transform goal = UnityEngine.Object.FindObjectOfType<LevelGoalTrigger>().transform;
        float gapStart = GameObject.Find("Floor").GetComponent<Collider>().bounds.max.z, gapEnd = GameObject.Find("FloorBeyondGap").GetComponent<Collider>().bounds.min.z;
        RunTo(goal, goal.position.z - gapStart + 0.5f);
        Console.WriteLine("Ali at the gap's edge (the gap from z " + gapStart.ToString("0.0") + " to " + gapEnd.ToString("0.0") + "): " + Where(ali));

        GadgetButton button = HudGadgetButton(2);
        VirtualJoystick stick = ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
        button.OnPointerDown();
        string overGap = "not over the gap";
        for (float t = 0f; t < 4f && !(ali.transform.position.z > gapEnd && ali.characterController.isGrounded); t += 1f / 30f)
        {
            stick.axis = t > 0.3f && ali.transform.position.z < gapEnd + 1f ? Vector2.up : Vector2.zero;
            Engine.Step(1f / 30f);
            if (ali.transform.position.z > (gapStart + gapEnd) / 2f && overGap == "not over the gap") overGap = Where(ali);
        }
        stick.axis = Vector2.zero;
        Console.WriteLine("Hover Suit held, stick forward: over the gap " + overGap + "; then " + Where(ali) + " (button still held)");
        button.OnPointerUp();
        Engine.Step(1f / 30f);

        button.OnPointerDown();
        Engine.Run(0.5f);
        string held = Where(ali);
        button.OnPointerUp();
        Engine.Step(1f / 30f);
        string released = Where(ali);
        Engine.Run(1f);
        Console.WriteLine("Hover Suit held 0.5 s: " + held + "; let go: " + released + "; 1 s later " + Where(ali));
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Scenes.Tap("Quit");
        Scenes.RunUntil(ProjectConstants.Scenes.LEVEL_SELECTION);
    }

    /// <summary>
    /// Rank 1 mission 3, Roza playing: she unlocks her curve bullet at its portal, puts it on her second slot and fires it; time
    /// slows and she stands while the bullet flies on, meeting nothing; when her energy has run out, time and her movement come
    /// back.
    /// </summary>
    static void MissWithCurveBullet()
    {
        PlayerEntity roza = Player(CharacterId.Roza);
        UnlockAndEquip(GadgetId.CurveBullet, 1);
        var gadget = (CurveBulletGadget)roza.actionController.GetEquippedGadget(1);
        PressGadgetButton(1, 1f / 30f);
        Console.WriteLine("Roza's CurveBullet fired: time scale " + Time.timeScale + ", Roza can move " + roza.playerCharacterController.canMove + ", energy " + roza.energy.ToString("0"));
        float seconds = 0f;
        for (; seconds < 20f && gadget.isActivated; seconds += 1f / 30f) Engine.Step(1f / 30f);
        Console.WriteLine("Roza's CurveBullet hit nothing: ended after " + seconds.ToString("0.0") + " s, energy " + roza.energy.ToString("0") + ", time scale " + Time.timeScale
            + ", Roza can move " + roza.playerCharacterController.canMove);
    }

    /// <summary>
    /// Mission Merdeka 2018's siege, Lanbetec playing (world 3, where his story levels hold his gadgets' portals, is behind its
    /// level pass): he unlocks his camouflage suit and holo landmine at their portals by the fight and puts them on his first
    /// and third slots. He runs at a siege soldier and holds the suit's button: the soldier analyzed, Lanbetec becomes a soldier
    /// of his kind, on that soldier's action panel; he swings the soldier's baton at him and goes back to Lanbetec by the
    /// panel's revert button. Then he lays a landmine from its button; the soldier comes at him, walks onto it and is blown up.
    /// </summary>
    static void PlayLanbetecGadgets()
    {
        PlayerEntity lanbetec = Player(CharacterId.Lanbetec);
        UnlockAndEquip(GadgetId.CamouflageSuit, 0);
        UnlockAndEquip(GadgetId.HoloLandmine, 2);
        var soldier = GameObject.Find("SiegeCodeSoldier1").GetComponent<EnemyCodeSoldier>();
        string name = soldier.name;
        RunTo(soldier.transform, 4f);
        PressGadgetButton(0, 1.2f);
        PlayerEntity disguise = PlayerCharactersManager.instance.selectedPlayer;
        VirtualPadActionPanelController panel = VirtualPadController.instance.actionPanelController;
        Console.WriteLine("Camouflage Suit held 1.2 s on " + name + ": playing " + disguise.name.Replace("(Clone)", "") + " (disguised "
            + (disguise is DisguisedPlayerEntity d && d.IsDisguised()) + ", Lanbetec shown " + lanbetec.gameObject.activeSelf + "), action panel " + panel.virtualPadType
            + ", weapon " + disguise.actionController.equippedWeapon.GetType().Name + ", gadget menu button shown " + VirtualPadController.instance.gadgetMenuButton.activeSelf);

        // The swing: the weapon's button, and the baton's hitbox meeting the soldier.
        int hp = soldier.hp;
        panel.primaryActionButton.OnPointerDown();
        Engine.Step(1f / 30f);
        panel.primaryActionButton.OnPointerUp();
        SwingAt(disguise.GetComponentInChildren<CodeSoldierModel_Baton>(), soldier.mainCollider);
        Engine.Run(0.5f);
        Console.WriteLine("The disguised Lanbetec swung the baton at " + name + ": hp " + hp + " -> " + soldier.hp);
        Scenes.Tap("RevertDisguise");
        Engine.Step(1f / 30f);
        Console.WriteLine("Revert button: playing " + PlayerCharactersManager.instance.selectedPlayer.name.Replace("(Clone)", "") + ", disguise shown " + disguise.gameObject.activeSelf
            + ", action panel " + VirtualPadController.instance.actionPanelController.virtualPadType);

        // The landmine laid before him; the soldier, seeing him, comes at him over it.
        PressGadgetButton(2, 1f / 30f);
        Landmine mine = UnityEngine.Object.FindObjectsOfType<Landmine>().First(m => m.ownerEntity == lanbetec);
        Vector3 at = mine.transform.position;
        soldier.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        hp = soldier.hp;
        float nearest = float.MaxValue;
        for (float t = 0f; t < 5f && mine.gameObject.activeInHierarchy; t += 1f / 30f)
        {
            nearest = Mathf.Min(nearest, (soldier.transform.position - at).magnitude);
            Engine.Step(1f / 30f);
        }
        Engine.Run(0.5f);
        Console.WriteLine("Holo Landmine laid at " + at + "; " + name + " came within " + nearest.ToString("0.0") + " m of it before it blew up: hp " + hp + " -> " + soldier.hp
            + (soldier.isDestroyed ? " (destroyed)" : ""));
    }
}
