using System.Linq;
using UnityEngine;
using Xunit;

public class MechTests
{
    static RobotPlayerEntity Mech { get { return (RobotPlayerEntity)PlayerCharactersManager.instance.selectedPlayer; } }

    static bool IsIn(string state) { return RobotHUDController.instance.hudAnimationController.animator.GetCurrentAnimatorStateInfo(0).IsName(state); }

    /// <summary>Level 64 tapped in world 2's list after levels 1-63 were won: world 2's pass bought (the billing stand-in set
    /// paid by the test's call), world 2's bundle downloaded, and the level loaded.</summary>
    static void TapLevel64AfterBuyingWorld2sPass()
    {
        using (var server = new GameServer()) TestGame.PlayPaidWorld2Level(server, Scenes.MechLevel);
        TestGame.NewProcess();
    }

    /// <summary>
    /// Level 64: its intro activates the mech's HUD, which moves under the virtual pad and, its activation completed, shows
    /// its dialog; the held machine gun spends ammo and hits a soldier; the soldiers' hits take the HUD to Warning, then to
    /// ShuttingDown when the mech is destroyed.
    /// </summary>
    [Fact]
    public void Level64sMechHudActivatesAndItsMachineGunAndHpShowOnIt()
    {
        TapLevel64AfterBuyingWorld2sPass();
        var hud = RobotHUDController.instance;
        var dialog = GameUIManager.instance.dialogPanelController;
        for (int i = 0; i < 600 && dialog.viewState != ViewState.Shown; i++) Engine.Step(1f / 30f);
        Assert.True(IsIn("Activating"));
        Assert.Equal(VirtualPadController.instance.content.transform, hud.transform.parent);
        Scenes.Tap("DialogSkip");
        Assert.Equal("The mech is online. Let's go!", dialog.textSpeech.text);
        for (int i = 0; i < 600 && GameEventManager.instance.isProcessingEvent; i++) Engine.Step(1f / 30f);
        Assert.Equal(GameState.Started, GameManager.instance.gameState);

        // The machine gun held: each shot of its first barrel takes a round; a bullet reaches the soldier ahead.
        var soldier = GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier_Baton>();
        PrimaryActionButton trigger = VirtualPadController.instance.actionPanelController.primaryActionButton;
        trigger.OnPointerDown();
        Projectile bullet = null;
        for (int i = 0; i < 60 && bullet == null; i++)
        {
            Engine.Step(1f / 30f);
            bullet = Object.FindObjectsOfType<Projectile>().FirstOrDefault(p => p.ownerEntity == Mech && (p.transform.position - soldier.transform.position).magnitude < 1.5f);
        }
        bullet.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider);
        trigger.OnPointerUp();
        Engine.Step(1f / 30f);
        Assert.InRange(int.Parse(hud.textAmmo_MachineGun.text), 1, hud.equipment_MachineGun.stats.ammoTotal - 1);
        Assert.Equal(soldier.hpMax - 1, soldier.hp);

        // The soldier beats the mech: the HP text and the hurt overlay show each hit, Warning at warningHpPercent, ShuttingDown when destroyed.
        RobotPlayerEntity mech = Mech;
        soldier.gameObject.SendMessage("OnTriggerEnter", mech.mainCollider);
        while (mech.hp > 0)
        {
            for (int i = 0; i < 300 && !(soldier.stateMachine.currentState is EnemyCodeSoldierState_Baton_Attack); i++) Engine.Step(1f / 30f);
            Program.SwingAt(soldier, mech.mainCollider);
            if (mech.hp == 0) break;
            Assert.True(hud.hurtOverlay.gameObject.activeSelf);
            Engine.Run(1f);
            Assert.Equal((mech.hp * 100 / mech.hpMax).ToString(), hud.textHP.text);
            Assert.Equal(mech.hp * 100 / mech.hpMax <= hud.warningHpPercent, IsIn("Warning"));
        }
        Assert.True(IsIn("ShuttingDown"));
        Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
    }
}
