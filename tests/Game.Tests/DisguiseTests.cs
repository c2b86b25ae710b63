using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Lanbetec's camouflage suit in world 3's second level, and Roza's curve bullet that hits nothing or a wall.</summary>
public class DisguiseTests
{
    static PlayerEntity Player { get { return PlayerCharactersManager.instance.selectedPlayer; } }

    static LevelListItem Item(int level)
    {
        return Object.FindObjectsOfType<LevelListItem>().First(i => i.level == level);
    }

    /// <summary>The save: <paramref name="gadget"/> unlocked and on slot <paramref name="slot"/> of <paramref name="id"/>.</summary>
    static void Equip(CharacterId id, GadgetId gadget, int slot)
    {
        GameDataManager.gameData.UnlockGadget(gadget);
        GameDataManager.gameData.GetPlayerStatsData(id).equippedGadgets[slot] = gadget;
    }

    static void TapStatsPanel(PlayerEntity player)
    {
        Scenes.Tap(Object.FindObjectsOfType<PlayerStatsPanelController>().First(p => p.playerEntity == player).button);
        Engine.Step();
        Assert.Same(player, Player);
    }

    /// <summary>World 3's second level, chosen from level selection with the server serving the bundles (PlayToWorld3).</summary>
    static void StartLanbetecLevel()
    {
        using (var server = new GameServer())
        {
            Scenes.ServeOnlineContent(server, Application.version);
            Scenes.ServeBundle(server);
            TestGame.NewProcess();
            Assert.True(Program.Start(TestGame.Fresh()));
            PlayToWorld3(GameDataManager.gameData);
            if (GameObject.Find("StartLevel") != null) Scenes.Press("StartLevel");
            Assert.True(Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(Scenes.LanbetecGadgetsLevel)));
            LevelTests.WaitForStart();
        }
        TestGame.NewProcess();
    }

    /// <summary>
    /// As a player does who bought world 2's level pass (the test's own paid purchase) and played on to world 3: world 3's
    /// second level chosen, its bundle downloaded through the level loader. Lanbetec's camouflage suit is on his first slot.
    /// </summary>
    static void PlayToWorld3(GameData data)
    {
        for (int level = 1; level <= 55; level++) data.SetLevelRecord(level, 3, 100);
        TestGame.BuyWorld2PassAt(56);
        Assert.True(data.HasLevelPass("levelpass_missioninferno"));
        // The purchase goes on to level 56, whose download is declined.
        Scenes.AnswerDownloadPanel(MessageBoxResult.No);
        Engine.Run(0.5f);

        for (int level = 56; level < Scenes.LanbetecGadgetsLevel; level++) data.SetLevelRecord(level, 3, 100);
        Equip(CharacterId.Lanbetec, GadgetId.CamouflageSuit, 0);
        Scenes.Press("Back");
        Engine.Run(0.5f);
        Scenes.Press("World3");
        Engine.Run(0.5f);
        Scenes.Tap(Item(Scenes.LanbetecGadgetsLevel));
        Engine.Run(0.5f);
        AssetBundleDownloadPanelController download = AssetBundleDownloadPanelController.instance;
        Assert.True(Scenes.AnswerDownloadPanel(MessageBoxResult.Yes));
        Assert.True(Scenes.StepUntilOnline(() => download.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted));
        Scenes.AnswerDownloadPanel(MessageBoxResult.Yes);
        Engine.Run(0.5f);
    }

    [Fact]
    public void LanbetecAnalyzesASoldierBecomesHimFiresHisBlasterAndIsRevertedByASecurityCamera()
    {
        StartLanbetecLevel();
        PlayerEntity lanbetec = PlayerCharactersManager.instance.GetPlayer(CharacterId.Lanbetec);
        TapStatsPanel(lanbetec);

        // The suit's button held on the blaster soldier, the nearest: analyzed, Lanbetec becomes that soldier.
        Program.PressGadgetButton(0, 1.2f);
        var disguise = Assert.IsType<DisguisedPlayerEntity>(Player);
        Assert.True(disguise.IsDisguised());
        Assert.False(lanbetec.gameObject.activeSelf);
        VirtualPadActionPanelController panel = VirtualPadController.instance.actionPanelController;
        Assert.Equal(VirtualPadType.CodeSoldier_Blaster, panel.virtualPadType);
        Assert.IsType<Weapon_CodeSoldierBlaster>(disguise.actionController.equippedWeapon);

        // He fires the soldier's blaster from the soldier's action panel.
        Engine.Run(0.2f);
        panel.primaryActionButton.OnPointerDown();
        Engine.Step(1f / 30f);
        panel.primaryActionButton.OnPointerUp();
        Engine.Step(1f / 30f);
        Assert.Contains(Object.FindObjectsOfType<Projectile>(), p => !p.isDestroyed && p.ownerEntity == disguise);

        // He walks into the security camera's sight: exposed, he is Lanbetec again.
        GameObject.Find("Sight").SendMessage("OnTriggerEnter", disguise.mainCollider, SendMessageOptions.DontRequireReceiver);
        Engine.Step();
        Assert.Same(lanbetec, Player);
        Assert.False(disguise.gameObject.activeSelf);
        Assert.Equal(VirtualPadType.PlayerStandard, VirtualPadController.instance.actionPanelController.virtualPadType);
    }

    /// <summary>Ranked mission 3 started with Roza's curve bullet on her second slot, Roza chosen by her stats panel.</summary>
    static CurveBulletGadget PlayAsRozaWithCurveBullet(out PlayerEntity roza)
    {
        TestGame.Fresh();
        Equip(CharacterId.Roza, GadgetId.CurveBullet, 1);
        TestGame.Load("Rank_1_Mission_3");
        LevelTests.WaitForStart();
        roza = PlayerCharactersManager.instance.GetPlayer(CharacterId.Roza);
        TapStatsPanel(roza);
        return (CurveBulletGadget)roza.actionController.GetEquippedGadget(1);
    }

    [Fact]
    public void CurveBulletThatHitsNothingEndsWhenRozasEnergyRunsOutAndGivesBackTimeAndMovement()
    {
        PlayerEntity roza;
        CurveBulletGadget gadget = PlayAsRozaWithCurveBullet(out roza);

        // Fired ahead, past the soldiers: the game slows down and Roza stands still while she steers it.
        Program.PressGadgetButton(1, 1f / 30f);
        Assert.True(gadget.isActivated);
        Assert.Equal(gadget.slowDownTimeScale, Time.timeScale);
        Assert.False(roza.playerCharacterController.canMove);

        for (int i = 0; i < 300 && gadget.isActivated; i++) Engine.Step(1f / 30f);
        Assert.False(gadget.isActivated);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(roza.playerCharacterController.canMove);
        Vector3 from = roza.transform.position;
        Program.RunTo(GameObject.Find("LevelGoal").transform, 1f);
        Assert.True((roza.transform.position - from).magnitude > 1f);
    }

    [Fact]
    public void CurveBulletThatHitsAWallEndsItsSlowMotionEveryShot()
    {
        PlayerEntity roza;
        CurveBulletGadget gadget = PlayAsRozaWithCurveBullet(out roza);
        Collider wall = GameObject.Find("Floor").GetComponent<Collider>();
        // The pool gives the second shot the first shot's bullet back.
        for (int shot = 0; shot < 2; shot++)
        {
            roza.energy = roza.energyMax;
            Program.PressGadgetButton(1, 1f / 30f);
            Assert.True(gadget.isActivated);
            CurveBullet bullet = Object.FindObjectsOfType<CurveBullet>().Single();
            bullet.gameObject.SendMessage("OnTriggerEnter", wall);
            Engine.Step(1f / 30f);
            Assert.False(bullet.gameObject.activeSelf);
            Assert.False(gadget.isActivated);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(roza.playerCharacterController.canMove);
            Engine.Run(0.5f);
        }
    }
}
