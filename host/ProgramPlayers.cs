using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The characters who join Ali in the first ranked missions (Mika, Rudy, Roza, Khai): the mission's intro gives each a
/// gadget, the player takes control of the newcomer by tapping its stats panel, and the newcomer fires a gadget; in the first
/// mission Mika also unlocks her armor slam at its portal, puts it in a slot and slams a soldier.
/// </summary>
public static partial class Program
{
    static PlayerEntity Player(CharacterId id)
    {
        return PlayerCharactersManager.instance.GetPlayer(id);
    }

    static string Party()
    {
        var players = PlayerCharactersManager.instance;
        return string.Join("/", players.players.Select(p => p.characterId)) + ", controlling " + players.selectedPlayer.characterId;
    }

    /// <summary>The player taps the stats panel of <paramref name="id"/>.</summary>
    static void TapStatsPanel(CharacterId id)
    {
        Scenes.Tap(UnityEngine.Object.FindObjectsOfType<PlayerStatsPanelController>().First(p => p.playerEntity == Player(id)).button);
        Engine.Run(0.2f);
    }

    /// <summary>The HUD's gadget button <paramref name="slot"/> held for <paramref name="hold"/> seconds (the stick pushed
    /// <paramref name="stick"/> after the first 0.3 s), then released.</summary>
    public static void PressGadgetButton(int slot, float hold, Vector2 stick = default(Vector2))
    {
        GadgetButton button = UnityEngine.Object.FindObjectsOfType<GadgetButton>().First(b => b.gadgetIndex == slot);
        VirtualJoystick joystick = ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
        button.OnPointerDown();
        for (float t = 0f; t < hold; t += 1f / 30f)
        {
            joystick.axis = t < 0.3f ? Vector2.zero : stick;
            Engine.Step(1f / 30f);
        }
        joystick.axis = Vector2.zero;
        button.OnPointerUp();
        Engine.Step(1f / 30f);
    }

    /// <summary>A ranked mission with a newcomer: the intro's gadget, the switch by its stats panel, and the newcomer's gadget fired.</summary>
    static void PlayWithNewcomer(RankedMissionInfo mission)
    {
        if (mission.playableCharacter.Count < 2) return;
        CharacterId id = mission.playableCharacter[1];
        StartLevel();
        Console.WriteLine(mission.id + ": players " + Party() + "; the intro gave " + id + " slots " + Slots(Player(id)));
        TapStatsPanel(id);
        var gadgetIcons = UnityEngine.Object.FindObjectsOfType<GadgetButton>().OrderBy(b => b.gadgetIndex).Select(b => b.imageIcon.gameObject.activeSelf ? "icon" : "empty");
        Console.WriteLine(mission.id + ": " + id + "'s stats panel tapped: " + Party() + ", camera on " + MainCameraController.instance.target.name.Replace("(Clone)", "")
            + ", HUD gadget buttons " + string.Join("/", gadgetIcons) + ", weapon " + PlayerCharactersManager.instance.selectedPlayer.actionController.equippedWeapon.weaponId);
        if (id == CharacterId.Mika) SlamWithMika();
        else
        {
            PlayerEntity player = Player(id);
            Vector3 from = player.transform.position;
            float energy = player.energy;
            PressGadgetButton(0, 1f / 30f);
            Engine.Run(0.5f);
            Console.WriteLine(mission.id + ": " + id + " fired " + player.actionController.GetEquippedGadget(0).gadgetId + ": moved " + (player.transform.position - from).magnitude.ToString("0.0")
                + " m, energy " + energy.ToString("0") + " -> " + player.energy.ToString("0"));
        }
        if (id == CharacterId.Roza) MissWithCurveBullet();
        TapStatsPanel(CharacterId.Ali);
    }

    /// <summary>What the result's save kept of the newcomer of <paramref name="mission"/>: its unlocked gadgets and its slots.</summary>
    static void PrintNewcomerSave(RankedMissionInfo mission)
    {
        if (mission.playableCharacter.Count < 2) return;
        CharacterId id = mission.playableCharacter[1];
        GameData saved = SavedGame();
        Console.WriteLine(mission.id + " saved: " + id + "'s slots " + string.Join("/", saved.GetPlayerStatsData(id).equippedGadgets) + ", unlocked "
            + string.Join("/", saved.GetPlayerStatsData(id).equippedGadgets.Where(g => g != GadgetId.Undefined && saved.IsGadgetUnlocked(g))));
    }

    /// <summary>Mika drops her locked armor slam on her second slot (refused), walks into its portal and uses it, puts it in the slot
    /// from the gadget menu, runs up to a soldier and slams.</summary>
    static void SlamWithMika()
    {
        PlayerEntity mika = Player(CharacterId.Mika);
        Scenes.Tap("GadgetMenuButton");
        Engine.Run(0.5f);
        var menu = GadgetMenuController.instance;
        var items = menu.menuItemContainer.GetComponentsInChildren<GadgetMenuItem>();
        Console.WriteLine("Gadget menu of Mika: " + Ring(items));
        DragToSlot(items.First(i => i.gadgetId == GadgetId.ArmorSlam), menu.gadgetSlots[1]);
        Console.WriteLine("Gadget menu: locked ArmorSlam dropped on slot 2: Mika's slots " + Slots(mika));
        Scenes.Tap("CloseEquipmentMenu");
        Engine.Run(0.5f);

        UnlockAndEquip(GadgetId.ArmorSlam, 1);

        var soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Where(e => !e.isDestroyed).OrderBy(e => (e.transform.position - mika.transform.position).magnitude).First();
        RunTo(soldier.transform, 1.5f);
        int hp = soldier.hp;
        string name = soldier.name;
        float energy = mika.energy;
        PressGadgetButton(1, 1f / 30f);
        float energyAfter = mika.energy;
        Engine.Run(1f);
        Console.WriteLine("Mika's ArmorSlam at " + name + " (" + (soldier.transform.position - mika.transform.position).magnitude.ToString("0.0") + " m away): hp " + hp + " -> " + soldier.hp
            + (soldier.isDestroyed ? " (destroyed)" : "") + ", energy " + energy.ToString("0") + " -> " + energyAfter.ToString("0"));
    }
}
