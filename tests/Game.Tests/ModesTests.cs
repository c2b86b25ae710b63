/*
 * Drives the arena, ranked-mission, ranking and event-mission modes end to end as xUnit tests. The
 * engine is stepped at 30 frames a second, and the tests act through scene taps, faked trigger
 * entries and direct kills. Shared helpers wait for a level to start, list live enemies, fake the
 * player touching a trigger, play an arena run while recording each round's enemy groups, and open
 * or leave a mode in the mode picker. Every test calls TestGame.Fresh before loading anything, and
 * the tests that log in log out before their server's using block ends. Results are checked on
 * saved game data, result views and the rows of ranking lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ModesTests
{
    /// <summary>
    /// Steps the engine in 1/30 s frames until done holds or the given seconds of game time pass,
    /// then fails the test if done still does not hold; the default 120 s allows at most 3600
    /// frames. done is called once more for the assertion, so a predicate with side effects, like
    /// WaitForStart's, runs them one extra time.
    /// </summary>
    static void StepUntil(Func<bool> done, float seconds = 120f)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f / 30f) Engine.Step(1f / 30f);
        Assert.True(done());
    }

    /// <summary>
    /// Waits until the game reports Started with no game event being processed. Tapping the
    /// tutorial's close button inside the predicate dismisses a tutorial that appears on any
    /// checked frame.
    /// </summary>
    static void WaitForStart()
    {
        StepUntil(() =>
        {
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            return GameManager.instance.gameState == GameState.Started && !GameEventManager.instance.isProcessingEvent;
        });
    }

    /// <summary>
    /// Enemies still in the scene but already flagged destroyed are left out, so callers see only
    /// those that can still be fought or counted.
    /// </summary>
    static Enemy[] AliveEnemies()
    {
        return UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => !e.isDestroyed).ToArray();
    }

    /// <summary>
    /// Fakes the selected player entering the target's trigger by sending OnTriggerEnter with the
    /// player's main collider. DontRequireReceiver keeps a target without such a handler from
    /// raising an error. The 0.1 s run lets the handler's effects happen before the caller checks
    /// them.
    /// </summary>
    static void Touch(Component target)
    {
        target.gameObject.SendMessage("OnTriggerEnter", PlayerCharactersManager.instance.selectedPlayer.mainCollider, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.1f);
    }

    /// <summary>Plays the arena: the enemies beaten as they appear until <paramref name="rounds"/> rounds are cleared, then the
    /// countdown runs out. Returns each round's groups of enemies, as "id hp" in the order they appeared.</summary>
    static List<List<string>> PlayArena(int rounds)
    {
        // The arena and character are set before the Arena scene loads, with 2 s run in between.
        ArenaLevelDataManager.SetEntranceInfo(ArenaId.HexZone, CharacterId.Ali);
        Engine.Run(2f);
        TestGame.Load("Arena");
        var levels = ArenaLevelManager.instance;
        var groups = new List<List<string>>();
        // A new group list is opened at each round start, so groups[n] holds what was recorded
        // after the n-th start. The handler is attached before waiting for the start so that no
        // round start after loading is missed.
        levels.RoundStartedEvent += i => groups.Add(new List<string>());
        WaitForStart();
        // Ends as soon as currentRoundIndex reaches rounds; with rounds 0 the loop is skipped and
        // the run is left to its countdown.
        while (levels.currentRoundIndex < rounds)
        {
            Engine.Step(1f / 30f);
            Enemy[] alive = AliveEnemies();
            // Nothing alive yet: step on until the next group shows up.
            if (alive.Length == 0) continue;
            // One more second lets the rest of a group spawn, so enemies appearing within that
            // second form one entry, e.g. two droids with 3 hp give "CodeDroid 3,CodeDroid 3".
            Engine.Run(1f);
            alive = AliveEnemies();
            // Entries are sorted before joining, so the string does not depend on the order
            // FindObjectsOfType returns them.
            groups.Last().Add(string.Join(",", alive.Select(e => e.enemyId + " " + e.hp).OrderBy(s => s)));
            // The whole group is killed, which lets the round's next wave or the next round begin.
            foreach (Enemy enemy in alive) enemy.Kill();
        }
        // After the cleared rounds no enemy is fought; StepUntil fails the test if game over takes
        // longer than 120 s.
        StepUntil(() => GameManager.instance.gameState == GameState.GameOver);
        Engine.Run(1f);
        // A revive offered (for a video) is declined.
        if (((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController.viewState == ViewState.Shown) Scenes.Tap("ReviveNo");
        // The extra 3 s run before the caller reads the result view and the saved records.
        Engine.Run(3f);
        return groups;
    }

    [Fact]
    public void ArenaEnemyReusedFromThePoolHasItsRoundsHpNotCompounded()
    {
        TestGame.Fresh();
        // Three cleared rounds give groups[2], whose first entry is the first group recorded after
        // round index 2 started.
        var groups = PlayArena(3);
        // Round index 2 repeats the last round's data with the pooled instances of round 2: the prefabs' 3 hp plus 2 steps.
        Assert.Equal("CodeDroid_Lv2 5,CodeDrone_Lv2 5", groups[2][0]);
    }

    [Fact]
    public void ArenaRoundsFollowTheLevelDataAndTheBestRecordIsKept()
    {
        TestGame.Fresh();
        var groups = PlayArena(2);

        // Round 1 runs its waves one after another; round 2 starts its waves on their own delays, with more hp.
        Assert.Equal(new[] { "CodeDroid 3,CodeDroid 3", "CodeDroid 3,CodeDrone 3" }, groups[0]);
        Assert.Equal(new[] { "CodeDroid_Lv2 4,CodeDrone_Lv2 4", "CodeSoldier_Baton 4,CodeSoldier_Blaster 4" }, groups[1]);
        // A third group exists because a third round start was raised by the time two rounds were
        // cleared.
        Assert.Equal(3, groups.Count);
        var result = UnityEngine.Object.FindObjectOfType<ArenaResultViewController>();
        Assert.Equal(2, result.clearedRound);
        var manager = (ArenaModeGameManager)GameManager.instance;
        // Compared to 3 decimal places, as the times are floats.
        Assert.Equal(manager.levelClearTime, result.timeUsed, 3);
        Assert.True(manager.levelStartTime > 1f);
        ArenaRecord record = GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone);
        Assert.Equal(2, record.clearedRound);
        Assert.Equal(result.score, record.score);
        // The saved exp is expected to equal exactly this run's gain, so nothing before the run
        // may have added exp.
        Assert.Equal(manager.CalculateExpGained(), GameDataManager.gameData.playerLevelStats.exp);
        // Kept to compare against after a worse run.
        int best = record.score;

        // A second run that clears nothing keeps the best round and score.
        PlayArena(0);
        Assert.Equal(0, UnityEngine.Object.FindObjectOfType<ArenaResultViewController>().clearedRound);
        record = GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone);
        Assert.Equal(2, record.clearedRound);
        Assert.Equal(best, record.score);
    }

    /// <summary>The server stand-in, given the friends' earlier scores; the game's Facebook manager, logged out.</summary>
    static GameServer FriendsServer()
    {
        // Returned to the caller, whose using block disposes it.
        var server = new GameServer();
        Scenes.ServeFriendScores(server);
        // The query for the logged-in user answers with FB.UserId and the name Player, which is
        // why the user's own rows read "Player".
        FB.GraphResults["/me?fields=id,name"] = "{\"id\":\"" + FB.UserId + "\",\"name\":\"Player\"}";
        // Logged out and the manager rebuilt, so each test starts with no current user and logs in
        // by itself.
        FacebookGameServicesManager.LogOut();
        Engine.Build(() => Scenes.Add<FacebookGameServicesManager>("FacebookGameServicesManager"));
        return server;
    }

    static string[] Listed(RankingItemListController list)
    {
        // Steps until the list has rows, failing otherwise, then renders each row as "rank name
        // score", e.g. "2 Player 30000".
        Assert.True(Scenes.StepUntilOnline(() => list.listItems.Count > 0));
        return list.listItems.Select(i => i.textRank.text + " " + i.textName.text + " " + i.textScore.text).ToArray();
    }

    [Fact]
    public void TotalScorePostedAfterLoginIsListedAtItsRankAndALowerPostKeepsTheBest()
    {
        TestGame.Fresh();
        using (FriendsServer())
        {
            // A single level record of 30000 makes the total that the login posts.
            GameDataManager.gameData.SetLevelRecord(1, 3, 30000);
            TestGame.Load(ProjectConstants.Scenes.RANKING);
            Scenes.Press("FacebookLoginButton");
            var panel = UnityEngine.Object.FindObjectOfType<RankingPanelController>();
            // The player's 30000 falls between the two friends' scores, so it is listed second and
            // the panel's own rank agrees.
            Assert.Equal(new[] { "1 Aisyah 52000", "2 Player 30000", "3 Daniel 21000" }, Listed(panel.rankingItemListController));
            Assert.Equal(2, panel.currentUserScoreInfo.rank);

            // Back again with a lower total: it is posted, the best stays listed.
            GameDataManager.gameData.ClearAllLevelRecords();
            GameDataManager.gameData.SetLevelRecord(1, 3, 100);
            Scenes.Press("RankingBackButton");
            Assert.True(Scenes.RunUntil("LevelSelection"));
            TestGame.Load(ProjectConstants.Scenes.RANKING);
            panel = UnityEngine.Object.FindObjectOfType<RankingPanelController>();
            // The same rows as before: the lower total of 100 was posted but does not replace the
            // best 30000.
            Assert.Equal(new[] { "1 Aisyah 52000", "2 Player 30000", "3 Daniel 21000" }, Listed(panel.rankingItemListController));
            FacebookGameServicesManager.LogOut();
        }
    }

    [Fact]
    public void ArenaRunScoreIsPostedWithItsCharacterAndListedInTheArenaRanking()
    {
        TestGame.Fresh();
        using (GameServer server = FriendsServer())
        {
            // Logged in before the run so the arena result can be posted when it ends.
            FacebookGameServicesManager.Login();
            Assert.True(Scenes.StepUntilOnline(() => FacebookGameServicesManager.currentFacebookUser != null));
            PlayArena(2);
            int score = UnityEngine.Object.FindObjectOfType<ArenaResultViewController>().score;
            // Waits until the server keeps a score under arena/HexZone for this user; its stored
            // text carries the character set at the arena entrance.
            Assert.True(Scenes.StepUntilOnline(() => server.KeptScore("arena/HexZone", FB.UserId) != null));
            Assert.Contains("\"character_id\":\"Ali\"", server.KeptScore("arena/HexZone", FB.UserId));

            Scenes.Tap("ArenaQuit");
            Assert.True(Scenes.RunUntil("LevelSelection"));
            OpenMode("ArenaModeButton");
            // Switching the ranking toggle on shows the arena ranking panel.
            GameObject.Find("RankingToggle").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            var ranking = UnityEngine.Object.FindObjectOfType<ArenaRankingPanelController>();
            // The player's score comes from the result view, so the expected ranking is built by
            // sorting the three rows by score, highest first, and numbering them from 1, whatever
            // the player scored.
            var rows = new[] { Tuple.Create("Aisyah", 7400), Tuple.Create("Player", score), Tuple.Create("Daniel", 3100) };
            Assert.Equal(rows.OrderByDescending(r => r.Item2).Select((r, i) => (i + 1) + " " + r.Item1 + " " + r.Item2), Listed(ranking.rankingItemListController));
            LeaveMode();
            FacebookGameServicesManager.LogOut();
        }
    }

    [Fact]
    public void ArenaEnemiesOfTheirOwnClassesAttackWithTheirOwnWeaponsAndDestroyedClearTheRounds()
    {
        TestGame.Fresh();
        ArenaLevelDataManager.SetEntranceInfo(ArenaId.HexZone, CharacterId.Ali);
        Engine.Run(2f);
        TestGame.Load("Arena");
        WaitForStart();
        var levels = ArenaLevelManager.instance;
        var cleared = new List<int>();
        levels.RoundClearedEvent += cleared.Add;
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;

        // Each enemy is destroyed by the player once it has attacked: a shot (or a grenade in hand) of its own weapon out.
        var spawned = new SortedSet<string>();
        // Collects the owner of every projectile or grenade seen on any frame, so an enemy counts
        // as having attacked even after its shot is gone.
        var attackers = new HashSet<Entity>();
        // Bounded by 120 s of frames and ended once two rounds are cleared.
        for (float t = 0f; t < 120f && levels.currentRoundIndex < 2; t += 1f / 30f)
        {
            Engine.Step(1f / 30f);
            foreach (Projectile shot in UnityEngine.Object.FindObjectsOfType<Projectile>()) attackers.Add(shot.ownerEntity);
            foreach (Grenade grenade in UnityEngine.Object.FindObjectsOfType<Grenade>()) attackers.Add(grenade.ownerEntity);
            foreach (Enemy enemy in AliveEnemies())
            {
                // The sorted set keeps each id and class pair once, however often or in whichever
                // round it is seen.
                spawned.Add(enemy.enemyId + " " + enemy.GetType().Name);
                // Baton soldiers are destroyed as soon as they are seen, without waiting for an
                // attack; every other enemy only after a projectile or grenade of its own was
                // seen. The damage equals the enemy's hp and is dealt by the player.
                if (attackers.Contains(enemy) || enemy is EnemyCodeSoldier_Baton) enemy.ApplyDamage(enemy.hp, enemy.transform.position, player, true);
            }
        }
        Assert.Equal(new[] { "CodeDroid EnemyCodeDroid", "CodeDroid_Lv2 EnemyCodeDroid", "CodeDrone EnemyCodeDrone", "CodeDrone_Lv2 EnemyCodeDrone",
            "CodeSoldier_Baton EnemyCodeSoldier_Baton", "CodeSoldier_Blaster EnemyCodeSoldier_Blaster" }, spawned);
        // Rounds 0 and 1 were each cleared once, in that order, while the game is still Started.
        Assert.Equal(new[] { 0, 1 }, cleared);
        Assert.Equal(GameState.Started, GameManager.instance.gameState);
    }

    /// <summary>Opens a mode from the mode picker (level selection reopens the last mode chosen: back from it first).</summary>
    static void OpenMode(string button)
    {
        // The picker is brought back only when hidden; each step then waits 0.5 s for the panels.
        if (!GameModesPanelController.instance.gameObject.activeInHierarchy) GameModesPanelController.instance.ReturnToGameModesSelection();
        Engine.Run(0.5f);
        Scenes.Press(button);
        Engine.Run(0.5f);
    }

    /// <summary>Back to the mode picker, so that level selection does not reopen the mode in later tests.</summary>
    static void LeaveMode()
    {
        GameModesPanelController.instance.ReturnToGameModesSelection();
        Engine.Run(0.5f);
    }

    static RankedMissionListItem[] RankedItems()
    {
        // Sorted by level so that index 0 is the first mission.
        return UnityEngine.Object.FindObjectsOfType<RankedMissionListItem>().OrderBy(i => i.level).ToArray();
    }

    static string RankLabel { get { return GameObject.Find("RankLabel").GetComponent<UnityEngine.UI.Text>().text; } }

    [Fact]
    public void RankedMissionIsPlayedFromTheMenuAndItsRecordAndRewardKept()
    {
        TestGame.Fresh();
        TestGame.Load("LevelSelection");
        OpenMode("RankedMissionModeButton");
        // Fresh data opens on rank 1 with its 10 missions.
        Assert.Equal("RANK 1", RankLabel);
        Assert.Equal(10, RankedItems().Length);
        Scenes.Tap(RankedItems()[0]);
        Scenes.Tap("RankedMissionGoButton");
        Assert.True(Scenes.RunUntil("Rank_1_Mission_1"));

        WaitForStart();
        // Reaching the goal trigger finishes the mission; the record is read after 3 s.
        Touch(UnityEngine.Object.FindObjectOfType<LevelGoalTrigger>());
        Engine.Run(3f);
        RankedMissionRecord record = GameDataManager.gameData.GetRankedMissionRecord("Rank_1_Mission_1");
        Assert.True(record.isCompleted);
        // 220 is the currency after this single win, and it is checked again after the replay.
        Assert.Equal(220, (int)GameDataManager.gameData.currency);

        // Replayed and lost to the countdown: the record stays completed and the reward is not given again.
        Scenes.Tap("RankedResultReplay");
        Engine.Run(1f);
        Assert.True(Scenes.RunUntil("Rank_1_Mission_1"));
        WaitForStart();
        // Allows up to 200 s for the countdown to end the replay.
        StepUntil(() => GameManager.instance.gameState == GameState.GameOver, 200f);
        Assert.True(GameDataManager.gameData.GetRankedMissionRecord("Rank_1_Mission_1").isCompleted);
        Assert.Equal(220, (int)GameDataManager.gameData.currency);
        Engine.Run(1f);
        Scenes.Tap("GameOverQuit");
        Assert.True(Scenes.RunUntil("LevelSelection"));
        LeaveMode();
    }

    [Fact]
    public void RankOneMissionIntroGivesMikaHerArmorAndTappingHerStatsPanelHandsHerTheControls()
    {
        TestGame.Fresh();
        TestGame.Load("LevelSelection");
        OpenMode("RankedMissionModeButton");
        Scenes.Tap(RankedItems()[0]);
        Scenes.Tap("RankedMissionGoButton");
        Assert.True(Scenes.RunUntil("Rank_1_Mission_1"));
        WaitForStart();

        // The mission's data spawns Ali and Mika; its intro unlocks Mika's dash armor and puts it in her first slot.
        var players = PlayerCharactersManager.instance;
        // The mission spawns exactly these two characters, in this order.
        Assert.Equal(new[] { CharacterId.Ali, CharacterId.Mika }, players.players.Select(p => p.characterId));
        Assert.True(GameDataManager.gameData.IsGadgetUnlocked(GadgetId.DashArmor));
        Assert.Equal(GadgetId.DashArmor, GameDataManager.gameData.GetPlayerStatsData(CharacterId.Mika).equippedGadgets[0]);
        var gadgetButton = UnityEngine.Object.FindObjectsOfType<GadgetButton>().First(b => b.gadgetIndex == 0);
        Assert.Equal(CharacterId.Ali, players.selectedPlayer.characterId);
        // Before the switch, slot 0's gadget icon is hidden while Ali is selected.
        Assert.False(gadgetButton.imageIcon.gameObject.activeSelf);

        // Her stats panel tapped: she is controlled, followed by the camera, and her gadget is on the HUD.
        PlayerEntity mika = players.GetPlayer(CharacterId.Mika);
        Scenes.Tap(UnityEngine.Object.FindObjectsOfType<PlayerStatsPanelController>().First(p => p.playerEntity == mika).button);
        // One frame lets the switch take effect before it is checked.
        Engine.Step();
        Assert.Same(mika, players.selectedPlayer);
        Assert.True(mika.characterController.canControl);
        Assert.False(players.GetPlayer(CharacterId.Ali).characterController.canControl);
        Assert.Same(mika.transform, MainCameraController.instance.target);
        Assert.True(gadgetButton.imageIcon.gameObject.activeSelf);
        // Quits through the pause menu back to level selection.
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Scenes.Tap("Quit");
        Assert.True(Scenes.RunUntil("LevelSelection"));
        LeaveMode();
    }

    [Fact]
    public void EveryGadgetOfTheRankedMissionsCharactersFiredFromItsHudButtonDoesItsWork()
    {
        // Console output is captured for the whole test, so any logged text containing "Exception"
        // fails it at the end, even when nothing stopped the test.
        var log = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            TestGame.Fresh();
            // Each character's gadgets are listed in slot order; Bakar's three fill slots 0 to 2.
            var gadgets = new Dictionary<CharacterId, GadgetId[]>
            {
                { CharacterId.Mika, new[] { GadgetId.DashArmor, GadgetId.ArmorSlam } },
                { CharacterId.Rudy, new[] { GadgetId.DashBootsTypeStealth, GadgetId.Shackles } },
                { CharacterId.Khai, new[] { GadgetId.DashBootsTypeIV, GadgetId.RODecoy } },
                { CharacterId.Bakar, new[] { GadgetId.DashGear, GadgetId.ForceBarrier, GadgetId.FlyingShield } },
                { CharacterId.Comot, new[] { GadgetId.DashPaws, GadgetId.InvisibleFur } },
                { CharacterId.Roza, new[] { GadgetId.DashBootsTypeIII, GadgetId.CurveBullet } },
            };
            foreach (var character in gadgets)
                for (int slot = 0; slot < character.Value.Length; slot++)
                {
                    // Every gadget is unlocked and equipped into its slot before any mission
                    // loads.
                    GameDataManager.gameData.UnlockGadget(character.Value[slot]);
                    GameDataManager.gameData.GetPlayerStatsData(character.Key).equippedGadgets[slot] = character.Value[slot];
                }
            // scenes[i] is paired with the i-th character, relying on the dictionary enumerating
            // in the order the entries were added. The repeated Rank_3_Mission_1 serves two
            // characters in a row, since a scene that is already current is not reloaded.
            string[] scenes = { "Rank_1_Mission_1", "Rank_1_Mission_2", "Rank_1_Mission_4", "Rank_3_Mission_1", "Rank_3_Mission_1", "Rank_1_Mission_3" };
            int i = 0;
            foreach (var character in gadgets)
            {
                if (Scenes.current != scenes[i]) TestGame.Load(scenes[i]);
                i++;
                WaitForStart();
                PlayerEntity player = PlayerCharactersManager.instance.GetPlayer(character.Key);
                // Tapping the character's stats panel selects it; one frame later the selection is
                // checked.
                Scenes.Tap(UnityEngine.Object.FindObjectsOfType<PlayerStatsPanelController>().First(p => p.playerEntity == player).button);
                Engine.Step();
                Assert.Same(player, PlayerCharactersManager.instance.selectedPlayer);
                for (int slot = 0; slot < character.Value.Length; slot++)
                {
                    GadgetId id = character.Value[slot];
                    Gadget gadget = player.actionController.GetEquippedGadget(slot);
                    Assert.Equal(id, gadget.gadgetId);
                    Vector3 from = player.transform.position;
                    // The nearest live code soldier is the slam's target and the reference for its
                    // hp.
                    var soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Where(e => !e.isDestroyed).OrderBy(e => (e.transform.position - from).magnitude).First();
                    // For ArmorSlam the player first runs to the soldier.
                    if (id == GadgetId.ArmorSlam) Program.RunTo(soldier.transform, 1.5f);
                    int soldierHp = soldier.hp;
                    // R.O.'s decoy: the aiming circle pulled back behind Khai, so that he, whom R.O. follows, is not in R.O.'s way to it.
                    Program.PressGadgetButton(slot, id == GadgetId.RODecoy ? 1.5f : 1f / 30f, id == GadgetId.RODecoy ? Vector2.down : Vector2.zero);
                    Engine.Run(0.3f);
                    string what = character.Key + "'s " + id;
                    // A dash gadget must have moved the player more than 1 unit from the start
                    // position.
                    if (gadget is DashGadget) Assert.True((player.transform.position - from).magnitude > 1f, what);
                    else if (id == GadgetId.ArmorSlam)
                    {
                        // One more second lets the slam land before the soldier's hp is compared.
                        Engine.Run(1f);
                        Assert.True(soldier.hp < soldierHp, what);
                    }
                    else if (id == GadgetId.Shackles) Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Shackles>().Count(s => s.ownerEntity == player));
                    else if (id == GadgetId.RODecoy)
                    {
                        ROCompanionBehaviour ro = ((ROWeapon)player.actionController.equippedWeapon).ROCompanion;
                        Assert.True(ro.isDecoyActive, what);
                        // After 2 s the robot must be within 1 unit of its target.
                        Engine.Run(2f);
                        Assert.True((ro.robot.transform.position - ro.target.position).magnitude < 1f, what);
                    }
                    else if (id == GadgetId.ForceBarrier) Assert.True(((ForceBarrierGadget)gadget).barrier.gameObject.activeInHierarchy, what);
                    else if (id == GadgetId.FlyingShield) Assert.Contains(UnityEngine.Object.FindObjectsOfType<FlyingShield>(), f => f.isActivated);
                    else if (id == GadgetId.InvisibleFur) Assert.True(player.invisible, what);
                    else if (id == GadgetId.CurveBullet) Assert.True(((CurveBulletGadget)gadget).isActivated && Time.timeScale < 1f, what);
                    // A gadget that stays on is switched off again.
                    if (id == GadgetId.ForceBarrier || id == GadgetId.InvisibleFur) Program.PressGadgetButton(slot, 1f / 30f);
                    // A second passes before the next slot is tried.
                    Engine.Run(1f);
                }
            }
        }
        finally
        {
            // Restored even when an assertion throws, before the captured log is checked.
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void NextRankIsRefusedUntilEveryMissionOfTheRankIsCompleted()
    {
        TestGame.Fresh();
        GameData data = GameDataManager.gameData;
        // Missions 1 to 9 of rank 1 are saved as completed and mission 10 as not completed.
        for (int level = 1; level <= 9; level++) data.SetRankedMissionRecord("Rank_1_Mission_" + level, 1, level, true, 1);
        data.SetRankedMissionRecord("Rank_1_Mission_10", 1, 10, false, 1);
        Assert.False(data.IsRankedMissionCompleted("Rank_1_Mission_10"));
        data.SetHighestRankAchieved(1);
        TestGame.Load("LevelSelection");
        OpenMode("RankedMissionModeButton");
        // The list shows the nine saved completions.
        Assert.Equal(9, RankedItems().Count(i => i.currentState == RankedMissionListItem.State.Completed));
        // The next rank is refused: the label stays on rank 1.
        Scenes.Tap("NextRankButton");
        Assert.Equal("RANK 1", RankLabel);

        // The tenth mission completed: rank 2 opens, rank 3 stays locked.
        data.SetRankedMissionRecord("Rank_1_Mission_10", 1, 10, true, 1);
        data.SetHighestRankAchieved(1);
        // The mode is opened again after the record changes, before the next rank is tried.
        OpenMode("RankedMissionModeButton");
        Scenes.Tap("NextRankButton");
        Engine.Step();
        Assert.Equal("RANK 2", RankLabel);
        Assert.All(RankedItems(), i => Assert.Equal(RankedMissionListItem.State.Ready, i.currentState));
        // Pressing again does not open rank 3: the label returns to rank 1.
        Scenes.Tap("NextRankButton");
        Assert.Equal("RANK 1", RankLabel);
        LeaveMode();
    }

    [Fact]
    public void EveryRankOneMissionIsWonByPlayAndRankTwoOpens()
    {
        TestGame.Fresh();
        TestGame.Load("LevelSelection");
        OpenMode("RankedMissionModeButton");
        Scenes.Tap(RankedItems()[0]);
        Scenes.Tap("RankedMissionGoButton");
        // Only the first mission is started from the menu; each win's Continue leads to the next
        // mission's scene, found by its level.
        for (int level = 1; level <= 10; level++)
        {
            // The scene's soldiers destroyed, its cron collected, then the goal.
            Assert.True(Scenes.RunUntil(RankedMissionInfoManager.GetLevelSceneName(level)));
            WaitForStart();
            foreach (Enemy enemy in AliveEnemies()) enemy.Kill();
            // Every cron block in the scene is touched before the goal.
            foreach (CronBlock cron in UnityEngine.Object.FindObjectsOfType<CronBlock>()) Touch(cron);
            Touch(UnityEngine.Object.FindObjectOfType<LevelGoalTrigger>());
            Engine.Run(3f);
            Assert.True(GameDataManager.gameData.GetRankedMissionRecord("Rank_1_Mission_" + level).isCompleted, "mission " + level);
            Scenes.Tap("RankedResultContinue");
        }
        // After the tenth win, Continue returns to level selection.
        Assert.True(Scenes.RunUntil("LevelSelection"));
        Engine.Run(0.5f);
        Scenes.Tap("NextRankButton");
        Engine.Step();
        Assert.Equal("RANK 2", RankLabel);
        LeaveMode();
    }

    [Fact]
    public void RankingShareButtonSendsThePlayersScoreAsAnAppRequest()
    {
        TestGame.Fresh();
        using (FriendsServer())
        {
            GameDataManager.gameData.SetLevelRecord(1, 3, 30000);
            TestGame.Load(ProjectConstants.Scenes.RANKING);
            Scenes.Press("FacebookLoginButton");
            Listed(UnityEngine.Object.FindObjectOfType<RankingPanelController>().rankingItemListController);
            Scenes.Press("ShareButton");
            // Sharing sends the player's total of 30000 in the last app request message.
            Assert.Equal("I scored 30000 in Mission Merdeka!", FB.AppRequestMessages.Last());
            FacebookGameServicesManager.LogOut();
        }
    }

    [Fact]
    public void MyScoreButtonSelectsThePlayersRowAtTheEndOfALongRankingAndScrollsTheListToIt()
    {
        TestGame.Fresh();
        using (GameServer server = FriendsServer())
        {
            // More friend scores make a list long enough that the player's row, 13th with score 0,
            // starts outside the scroll view.
            Scenes.ServeMoreFriendScores(server);
            TestGame.Load(ProjectConstants.Scenes.RANKING);
            Scenes.Press("FacebookLoginButton");
            RankingItemListController list = UnityEngine.Object.FindObjectOfType<RankingPanelController>().rankingItemListController;
            Assert.Equal("13 Player 0", Listed(list).Last());
            // 1.5 s lets the list lay out before row positions are read.
            Engine.Run(1.5f);
            var view = (RectTransform)list.scroller.transform;
            Transform row = list.listItems[12].transform;
            // The row's world position is taken into the view's local space and tested against its
            // rect: before the press the row is not visible.
            Assert.False(view.rect.Contains(view.InverseTransformPoint(row.position)));

            Scenes.Press("RankingMyScoreButton");
            // Index 12 is the 13th, the player's row, and the list has scrolled it into view.
            Assert.Equal(12, list.listItems.FindIndex(i => i.isSelected));
            Assert.True(view.rect.Contains(view.InverseTransformPoint(row.position)));
            FacebookGameServicesManager.LogOut();
        }
    }

    static MissionELLATEC2018.ExamPaperProp NextExamPaper()
    {
        // A paper is spawned, then the first live paper found is returned, which need not be the
        // one just spawned.
        UnityEngine.Object.FindObjectOfType<PrefabSpawner>().Spawn();
        return UnityEngine.Object.FindObjectsOfType<MissionELLATEC2018.ExamPaperProp>().First(p => !p.isDestroyed);
    }

    [Theory]
    [InlineData(0, 1000)]
    [InlineData(15, 500)]
    [InlineData(25, 250)]
    [InlineData(30, 0)]
    public void ExamPaperMissionIsWonWhenTheRoomsFillAndLostWhenTooManyPapersAreDestroyed(int destroyed, int reward)
    {
        TestGame.Fresh();
        TestGame.Load(ProjectConstants.Scenes.MISSION_ELLATEC2018);
        WaitForStart();
        // The given number of papers is spawned and destroyed before any delivery.
        for (int i = 0; i < destroyed; i++) NextExamPaper().Kill();
        Engine.Run(0.5f);
        // Each room gets 30 papers through faked trigger entries.
        foreach (var room in UnityEngine.Object.FindObjectsOfType<MissionELLATEC2018.DestinationCounter>())
            for (int i = 0; i < 30; i++) room.gameObject.SendMessage("OnTriggerEnter", NextExamPaper().mainCollider, SendMessageOptions.DontRequireReceiver);
        // After a loss the deliveries no longer score.
        Assert.Equal(reward > 0 ? 90 : 0, MissionELLATEC2018.ScoreManager.instance.playerScore);

        // A win returns to level selection by itself; a loss leaves the game over with no revive
        // offered.
        if (reward > 0)
        {
            Assert.True(Scenes.RunUntil("LevelSelection", 60f));
        }
        else
        {
            Engine.Run(5f);
            Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
            Assert.False(GameManager.instance.CanRevive());
        }
        // Reward by papers destroyed: 0 gives 1000, 15 gives 500, 25 gives 250, and 30 loses with
        // 0.
        Assert.Equal(reward, (int)GameDataManager.gameData.currency);
    }

    [Theory]
    [InlineData(3, "Ali_HariRaya_A", 0)]
    [InlineData(2, null, 500)]
    [InlineData(-1, null, 0)]
    public void RaceToTheTowerGivesTheCostumeForEveryPacketAndIsLostWhenTheClockRunsOut(int packets, string costume, int cron)
    {
        TestGame.Fresh();
        TestGame.Load(ProjectConstants.Scenes.MISSION_RAYA2018);
        WaitForStart();
        // Packets 1 to packets are touched in order; -1 touches none.
        for (int i = 1; i <= packets; i++) Touch(GameObject.Find("GreenPacket" + i).transform);
        if (packets < 0)
        {
            // 365 s in 1/30 s steps runs the clock out without the tower being reached.
            Engine.Run(365f, 1f / 30f);
            Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
            Assert.False(GameManager.instance.CanRevive());
        }
        else
        {
            // The tower reached: its camera rig runs through the tower's states, then the ending gives the reward.
            Touch(GameObject.Find("TowerTrigger").transform);
            Assert.True(Scenes.RunUntil("LevelSelection", 60f));
        }
        // Only whether costume is null matters; the item checked is always Ali_HariRaya_A. 3
        // packets give the costume and no cron; 2 give 500 cron and no costume.
        Assert.Equal(costume != null, GameDataManager.gameData.playerInventory.ContainsItem("Ali_HariRaya_A"));
        Assert.Equal(cron, (int)GameDataManager.gameData.currency);
    }

    [Theory]
    [InlineData(2, 1000)]
    [InlineData(1, 500)]
    [InlineData(2, 0)]
    public void MerdekaMissionIsWonWhenTheWalkerFallsWithTheBadgeRewardAndLostWithAlicia(int badges, int reward)
    {
        TestGame.Fresh();
        TestGame.Load(Scenes.MissionMerdeka2017);
        WaitForStart();
        // Ali is kept before the trap changes the selected player.
        PlayerEntity ali = PlayerCharactersManager.instance.selectedPlayer;
        for (int i = 1; i <= badges; i++) Touch(GameObject.Find("MATABadge" + i).transform);
        Touch(GameObject.Find("TrapTrigger").transform);
        StepUntil(() => !GameEventManager.instance.isProcessingEvent);
        // Once the trap's event ends, the selected player is Alicia.
        PlayerEntity alicia = PlayerCharactersManager.instance.selectedPlayer;
        Assert.Equal(CharacterId.Alicia, alicia.characterId);
        Touch(GameObject.Find("SwitchTrigger").transform);
        Engine.Run(1f);
        // Waits for input to come back after the switch's sequence.
        StepUntil(() => GameInput.instance.enableInput);
        // Only reward 0 chooses the losing path, so the (2, 0) case touches 2 badges and still
        // loses.
        if (reward == 0)
        {
            // Ali cannot fall in the trap; Alicia's fall loses the mission.
            ali.Kill();
            alicia.Kill();
            Engine.Run(2f);
            Assert.False(ali.isDestroyed);
            Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
        }
        else
        {
            // Both waves beaten open the trap and the colosseum; the walker destroyed ends the mission.
            var spawner = UnityEngine.Object.FindObjectOfType<EnemyWavesSpawner>();
            // Kills every live enemy, one second apart, until the spawner reports all waves
            // cleared.
            while (!spawner.isAllWavesCleared)
            {
                foreach (Enemy enemy in AliveEnemies()) enemy.Kill();
                Engine.Run(1f);
            }
            StepUntil(() => GameInput.instance.enableInput);
            Assert.True(GameObject.Find("TrapDoor").GetComponent<Door>().isOpened);
            Touch(GameObject.Find("ColosseumTrigger").transform);
            StepUntil(() => GameInput.instance.enableInput);
            UnityEngine.Object.FindObjectOfType<EnemyCodeAssaultWalker>().Kill();
            Assert.True(Scenes.RunUntil("LevelSelection", 60f));
        }
        // 1000 for 2 badges, 500 for 1, 0 on a loss.
        Assert.Equal(reward, (int)GameDataManager.gameData.currency);
    }

    static EnemyCodeSoldier_Baton[] Horde()
    {
        // Only live baton soldiers whose parent is named HordeEnemies are counted, so other baton
        // soldiers in the scene are left out.
        return UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier_Baton>().Where(e => !e.isDestroyed && e.transform.parent.name == "HordeEnemies").ToArray();
    }

    static void WaitForPlayer(CharacterId id)
    {
        // Waits until the given character is selected and input is enabled.
        StepUntil(() => PlayerCharactersManager.instance.selectedPlayer != null && PlayerCharactersManager.instance.selectedPlayer.characterId == id && GameInput.instance.enableInput);
    }

    [Theory]
    [InlineData(2, 1000)]
    [InlineData(1, 500)]
    [InlineData(0, 0)]
    public void FlagMissionIsLostWithTheFlagAndWonAtTheCeremonyWithTheGoldSoldiersReward(int gold, int reward)
    {
        TestGame.Fresh();
        TestGame.Load(Scenes.MissionMerdeka2018);
        // Waits for the flag stats panel to exist, then for Ali to be selected with input on.
        StepUntil(() => UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.FlagStatsPanelController>() != null);
        WaitForPlayer(CharacterId.Ali);
        var flag = UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.FlagEntity>();
        var horde = UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.EnemyHordeManager>();
        // Reward 0 chooses the losing path, where gold is 0 too.
        if (reward == 0)
        {
            // The horde beats the flag down: lost at once, with no revive.
            while (!flag.isDestroyed)
            {
                // Each pass waits for a horde soldier and has the first one swing at the flag's
                // collider, until the flag is destroyed.
                StepUntil(() => Horde().Length > 0);
                Program.SwingAt(Horde()[0], flag.mainCollider);
                Engine.Run(0.5f);
            }
            Engine.Run(3f);
            Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
            Assert.False(GameManager.instance.CanRevive());
        }
        else
        {
            // The horde held off, the artillery's operators (and some gold soldiers) beaten, Trez beaten by Lanbetec, and Comot's switch.
            while (horde.destroyedEnemyCount < 4)
            {
                StepUntil(() => Horde().Length > 0);
                Horde()[0].Kill();
            }
            StepUntil(() => UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.GoldEnemyTag>() != null);
            Engine.Run(0.5f);
            // The gold counter starts at 0/2.
            Assert.Equal("0/2", MissionMerdeka2018.GoldEnemyPanelController.instance.textEnemyCount.text);
            // The given number of named gold soldiers is killed: 2 gives 1000, 1 gives 500.
            for (int i = 1; i <= gold; i++) GameObject.Find("GoldCodeSoldier" + i).GetComponent<Enemy>().Kill();
            foreach (string name in new[] { "ArtilleryOperator1", "ArtilleryOperator2" }) GameObject.Find(name).GetComponent<Enemy>().Kill();
            // Control passes to Lanbetec before the boss is killed, then to Comot for the switch.
            WaitForPlayer(CharacterId.Lanbetec);
            UnityEngine.Object.FindObjectOfType<EnemyBoss_Trez>().Kill();
            WaitForPlayer(CharacterId.Comot);
            Touch(GameObject.Find("SystemSwitchTrigger").transform);
            Assert.True(Scenes.RunUntil("LevelSelection", 60f));
        }
        // The reward is read from the saved currency, which is 0 on the losing path.
        Assert.Equal(reward, (int)GameDataManager.gameData.currency);
    }
}
