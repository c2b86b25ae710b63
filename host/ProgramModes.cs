using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

/// <summary>The game modes offered from level selection: the friends' ranking, ranked missions, the arena and the
/// special event missions, each played from the mode picker to its result and back.</summary>
public static partial class Program
{
    static partial void RunModeJobs()
    {
        RunRankingJob();
        RunRankedMissionJob();
        RunArenaJob();
        RunMissionELLATEC2018Job();
        RunMissionRayaJobs();
        RunMissionMerdeka2017Job();
    }

    /// <summary>The Graph answers of the stand-in sign-in (the server's part): the player and two friends, the player's entry holding
    /// the score the game posts.</summary>
    static void FillFriendScores(int playerScore)
    {
        string me = "{\"id\":\"" + FB.UserId + "\",\"name\":\"Player\"}";
        FB.GraphResults["/me?fields=id,name"] = me;
        FB.GraphResults["/me/scores"] = "{\"success\":true}";
        string friends = "{\"data\":[{\"score\":1200,\"user\":{\"id\":\"100000000000002\",\"name\":\"Aisyah\"}},"
            + "{\"score\":" + playerScore + ",\"user\":" + me + "},"
            + "{\"score\":400,\"user\":{\"id\":\"100000000000003\",\"name\":\"Daniel\"}}]}";
        FB.GraphResults["/app/scores?fields=score,user"] = friends;
        FB.GraphResults["/app/scores?fields=score,user&arena=HexZone"] = friends;
    }

    /// <summary>Back from the mode view left open (level selection reopens the last mode chosen) to the mode picker.</summary>
    static void BackToModePicker()
    {
        if (GameModesPanelController.instance.gameObject.activeInHierarchy) return;
        GameModesPanelController.instance.ReturnToGameModesSelection();
        Engine.Run(0.5f);
    }

    static void RunRankingJob()
    {
        BackToModePicker();
        FillFriendScores(GameDataManager.gameData.GetCompletedGameLevelScoreTotal());
        Scenes.Press("RankingButton");
        if (!Scenes.RunUntil("Ranking")) return;
        Engine.Run(0.5f);
        Scenes.Press("FacebookLoginButton");
        Engine.Run(2f);
        var panel = UnityEngine.Object.FindObjectOfType<RankingPanelController>();
        var posted = FB.GraphCalls.LastOrDefault(c => c.Method == HttpMethod.POST);
        Console.WriteLine("Ranking: posted score " + (posted != null ? posted.FormData["score"] : "none") + ", friends listed "
            + panel.rankingItemListController.listItems.Count + ", player "
            + (panel.currentUserScoreInfo != null ? "No. " + panel.currentUserScoreInfo.rank : "not listed"));
        Scenes.Press("RankingBackButton");
        Scenes.RunUntil("LevelSelection");
    }

    static void RunRankedMissionJob()
    {
        BackToModePicker();
        Scenes.Press("RankedMissionModeButton");
        Engine.Run(0.5f);
        PrintRankedMissions();
        Scenes.Tap(RankedMissionItem(1));
        Scenes.Tap("RankedMissionGoButton");
        if (!Scenes.RunUntil("Rank_1_Mission_1")) return;

        // Mission 1-1 (time attack): the goal reached in time. Continue goes on to mission 1-2 (destroy 7 enemies),
        // where the goal is reached without a kill.
        PlayToGoal(2);
        ShowRankedResult();
        Scenes.Tap("RankedResultContinue");
        if (!Scenes.RunUntil("Rank_1_Mission_2")) return;
        PlayToGoal(0);
        ShowRankedResult();
        Scenes.Tap("RankedResultQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;

        // Back in the ranked menu (it reopens): mission 1-4 (fewer than 3 revivals) chosen from the list and won.
        Engine.Run(0.5f);
        PrintRankedMissions();
        Scenes.Tap(RankedMissionItem(4));
        Scenes.Tap("RankedMissionGoButton");
        if (!Scenes.RunUntil("Rank_1_Mission_4")) return;
        PlayToGoal(2);
        ShowRankedResult();
        Scenes.Tap("RankedResultQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;

        // The records listed, and the next rank stays locked.
        Engine.Run(0.5f);
        PrintRankedMissions();
        Scenes.Tap("NextRankButton");
        Console.WriteLine("Next rank: " + GameObject.Find("RankLabel").GetComponent<UnityEngine.UI.Text>().text + " (highest rank achieved "
            + GameDataManager.gameData.RankedMissionRankingRecord.highestRankAchieved + ")");
        Scenes.Tap("RankedMissionBackButton");
        Engine.Run(0.5f);
    }

    static RankedMissionListItem RankedMissionItem(int level)
    {
        return UnityEngine.Object.FindObjectsOfType<RankedMissionListItem>().First(i => i.level == level);
    }

    static void PrintRankedMissions()
    {
        var items = UnityEngine.Object.FindObjectsOfType<RankedMissionListItem>().OrderBy(i => i.level);
        Console.WriteLine("Ranked missions, " + GameObject.Find("RankLabel").GetComponent<UnityEngine.UI.Text>().text + ": "
            + string.Join(", ", items.Select(i => i.level + " " + i.currentState + (i.currentState == RankedMissionListItem.State.Ready ? " " + i.currentProgressText.text : ""))));
    }

    static void ShowRankedResult()
    {
        Engine.Run(3f);
        var result = UnityEngine.Object.FindObjectOfType<RankedMissionResultViewController>();
        RankedMissionInfo mission = RankedMissionInfoManager.GetMissionInfo();
        RankedMissionRecord record = GameDataManager.gameData.GetRankedMissionRecord(mission.id);
        Console.WriteLine(result.textMissionTitle.text + ": " + result.textResult.text + ", score " + result.textScore.text + ", cron "
            + result.textCollectedCronCount.text + ", rewards [" + result.textRewards.text + "]; saved record completed " + record.isCompleted
            + ", score " + record.score + "; cron " + (int)GameDataManager.gameData.currency);
    }

    static void RunArenaJob()
    {
        BackToModePicker();
        Scenes.Press("ArenaModeButton");
        Engine.Run(0.5f);
        var mode = UnityEngine.Object.FindObjectOfType<ArenaModePanelController>();
        var info = mode.arenaMenuPanelController.arenaInfoPanelController;
        Console.WriteLine("Arena: " + mode.arenaSelectionPanelController.textArenaName.text + ", characters "
            + string.Join("/", mode.arenaInfo.GetSelectableAndAvailableCharacterIds()) + ", record round " + info.textClearedRound.text + " score " + info.textScore.text);
        Scenes.Tap("ArenaEnterButton");
        Engine.Run(0.5f);
        var entrance = mode.arenaEntranceDialogController;
        Console.WriteLine("Arena entrance: fee " + entrance.textEntranceFee.text + ", cron " + (int)GameDataManager.gameData.currency
            + (entrance.buttonStart.interactable ? "" : ": not enough to enter"));
        if (!entrance.buttonStart.interactable) return;
        Scenes.Tap("ArenaStartButton");
        if (!Scenes.RunUntil(ProjectConstants.Scenes.ARENA)) return;
        Console.WriteLine("Arena entered with " + mode.arenaCharacterSelectionPanelController.selectedCharacterId + ": cron " + (int)GameDataManager.gameData.currency);

        // Two rounds played: each enemy of the round's waves beaten as it appears, until the third round starts.
        var levels = ArenaLevelManager.instance;
        var timer = GameUIManager.instance.countdownTimer;
        levels.RoundStartedEvent += i => Console.WriteLine("Arena round " + (i + 1) + " started: countdown " + timer.countdown.ToString("0.0") + " s");
        levels.RoundClearedEvent += i => Console.WriteLine("Arena round " + (i + 1) + " cleared: countdown " + timer.countdown.ToString("0.0") + " s, score " + GameManager.instance.CalculateScore());
        StartLevel();
        while (levels.currentRoundIndex < 2 && GameManager.instance.gameState == GameState.Started)
        {
            var enemy = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier_Baton>().FirstOrDefault(e => !e.isDestroyed);
            if (enemy != null)
            {
                Console.WriteLine("Arena enemy " + enemy.enemyId + ": hp " + enemy.hp);
                AttackUntilKilled(enemy);
            }
            else Engine.Run(0.5f);
        }

        // The third round is not beaten: the countdown runs out and the game is over.
        while (GameManager.instance.gameState == GameState.Started) Engine.Run(1f);
        Engine.Run(1f);
        if (((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController.viewState == ViewState.Shown) Scenes.Tap("ReviveNo");
        Engine.Run(3f);
        var result = UnityEngine.Object.FindObjectOfType<ArenaResultViewController>();
        ArenaRecord record = GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone);
        Console.WriteLine("Arena result: rounds cleared " + result.textClearedRound.text + ", time " + result.textTimeUsed.text + ", score " + result.textScore.text
            + ", level " + result.textLevel.text + "; saved record round " + record.clearedRound + " score " + record.score + "; cron " + (int)GameDataManager.gameData.currency
            + ", exp " + GameDataManager.gameData.playerLevelStats.exp);
        Scenes.Tap("ArenaQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;
        Engine.Run(0.5f);
        var menu = UnityEngine.Object.FindObjectOfType<ArenaModePanelController>().arenaMenuPanelController;
        info = menu.arenaInfoPanelController;
        Console.WriteLine("Arena menu: record round " + info.textClearedRound.text + ", time " + info.textTimeUsed.text + ", score " + info.textScore.text);

        // The friends' arena ranking tab: the record posted, then the friends' arena scores listed.
        FillFriendScores(GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone).score);
        GameObject.Find("RankingToggle").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        Engine.Run(2f);
        var posted = FB.GraphCalls.Last(c => c.Method == HttpMethod.POST);
        Console.WriteLine("Arena ranking: posted " + posted.FormData["arena"] + " score " + posted.FormData["score"] + " (" + posted.FormData["character"] + ", level "
            + posted.FormData["level"] + "), " + string.Join(", ", menu.arenaRankingPanelController.rankingItemListController.listItems.Select(i => i.textRank.text + " " + i.textName.text + " " + i.textScore.text)));
        Scenes.Tap("ArenaBackButton");
        Engine.Run(0.5f);
    }

    /// <summary>A paper off the spawner (the conveyor's end).</summary>
    static MissionELLATEC2018.ExamPaperProp NextExamPaper()
    {
        UnityEngine.Object.FindObjectOfType<PrefabSpawner>().Spawn();
        return UnityEngine.Object.FindObjectsOfType<MissionELLATEC2018.ExamPaperProp>().First(p => !p.isDestroyed);
    }

    /// <summary>The ELLATEC 2018 mission: <paramref name="destroyed"/> papers destroyed by the opponents, then the player's papers
    /// delivered to each room in turn until the rooms are full or the mission is lost.</summary>
    static void PlayMissionELLATEC2018(int destroyed)
    {
        BackToModePicker();
        Scenes.Press("MissionELLATEC2018Button");
        if (!Scenes.RunUntil(ProjectConstants.Scenes.MISSION_ELLATEC2018)) return;
        StartLevel();
        var score = MissionELLATEC2018.ScoreManager.instance;
        for (int i = 0; i < destroyed; i++) NextExamPaper().Kill();
        Engine.Run(0.5f);
        foreach (var room in UnityEngine.Object.FindObjectsOfType<MissionELLATEC2018.DestinationCounter>().OrderBy(r => r.name))
        {
            while (!room.maxReached && GameManager.instance.gameState == GameState.Started)
                room.gameObject.SendMessage("OnTriggerEnter", NextExamPaper().mainCollider, SendMessageOptions.DontRequireReceiver);
            Console.WriteLine("ELLATEC " + room.name + ": " + room.counter + "/" + room.maxCounter);
        }
        Console.WriteLine("ELLATEC score: player " + score.playerScore + ", opponents " + score.opponentScore + "; game " + GameManager.instance.gameState
            + ", reward rank " + UnityEngine.Object.FindObjectOfType<MissionELLATEC2018.WinLoseCounter>().rewardRank);
    }

    static void RunMissionELLATEC2018Job()
    {
        // Lost: the opponents destroy 30 papers; no revive, quit to level selection.
        int cron = (int)GameDataManager.gameData.currency;
        PlayMissionELLATEC2018(30);
        Engine.Run(3f);
        Console.WriteLine("ELLATEC lost: revive " + (GameManager.instance.CanRevive() ? "offered" : "not offered"));
        Scenes.Tap("GameOverQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;

        // Won: 12 papers destroyed, every room filled; the ending gives the rank 2 reward and returns to level selection.
        PlayMissionELLATEC2018(12);
        if (!Scenes.RunUntil("LevelSelection", 60f)) return;
        Console.WriteLine("ELLATEC won: cron " + cron + " -> " + (int)GameDataManager.gameData.currency);
    }

    static void TouchNamed(string name)
    {
        GameObject.Find(name).SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.2f);
    }

    static void RunMissionRayaJobs()
    {
        // Hari Raya 2019: the packets collected on the way home, the moments on the way, and the ending at home.
        BackToModePicker();
        Scenes.Press("MissionRaya2019Button");
        if (!Scenes.RunUntil(ProjectConstants.Scenes.MISSION_RAYA2019)) return;
        StartLevel();
        var raya = RayaLevelManager.instance;
        TouchNamed("GreenPacket1");
        TouchNamed("NostalgicTrigger");
        Engine.Run(2f);
        TouchNamed("GreenPacket2");
        TouchNamed("RayaTrigger");
        Engine.Run(2f);
        TouchNamed("GreenPacket3");
        Console.WriteLine("Raya 2019: packets " + raya.collectedGreenPacketCount + "/" + raya.totalGreenPacketCount
            + " (panel " + RayaGreenPacketPanelController.instance.textGreenPacketCount.text + ")");
        int cron = (int)GameDataManager.gameData.currency;
        TouchNamed("HomeTrigger");
        if (!Scenes.RunUntil("LevelSelection", 60f)) return;
        Console.WriteLine("Raya 2019 ended: costume Ali_HariRaya_A owned " + GameDataManager.gameData.playerInventory.ContainsItem("Ali_HariRaya_A")
            + ", cron " + cron + " -> " + (int)GameDataManager.gameData.currency);

        // Hari Raya 2018: the race starts, one packet is collected, and the clock runs out before the tower.
        BackToModePicker();
        Scenes.Press("MissionRaya2018Button");
        if (!Scenes.RunUntil(ProjectConstants.Scenes.MISSION_RAYA2018)) return;
        StartLevel();
        Engine.Run(2f);
        Console.WriteLine("Raya 2018: race clock " + GameUIManager.instance.countdownTimer.textTimer.text);
        TouchNamed("GreenPacket1");
        for (float t = 0f; t < 400f && GameManager.instance.gameState == GameState.Started; t += 1f) Engine.Run(1f, 1f / 30f);
        Engine.Run(3f);
        Console.WriteLine("Raya 2018: " + GameManager.instance.gameState + " at clock " + GameUIManager.instance.countdownTimer.textTimer.text
            + ", packets " + RayaLevelManager.instance.collectedGreenPacketCount + "/" + RayaLevelManager.instance.totalGreenPacketCount
            + ", revive " + (GameManager.instance.CanRevive() ? "offered" : "not offered"));
        Scenes.Tap("GameOverQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;

        // Hari Raya 2018 again: every packet collected and the tower reached in time; the tower lights up and the ending gives
        // its reward (the costume is owned already) and returns to level selection.
        BackToModePicker();
        Scenes.Press("MissionRaya2018Button");
        if (!Scenes.RunUntil(ProjectConstants.Scenes.MISSION_RAYA2018)) return;
        StartLevel();
        foreach (string packet in new[] { "GreenPacket1", "GreenPacket2", "GreenPacket3" }) TouchNamed(packet);
        cron = (int)GameDataManager.gameData.currency;
        TouchNamed("TowerTrigger");
        if (!Scenes.RunUntil("LevelSelection", 60f)) return;
        Console.WriteLine("Raya 2018 won: packets 3/3, cron " + cron + " -> " + (int)GameDataManager.gameData.currency);
    }

    /// <summary>Opens Mission Merdeka 2017 from the mode picker, collects <paramref name="badges"/> MATA badges and walks into the trap;
    /// Alicia comes down and steps on the switch, which sets off the ambush.</summary>
    static bool StartMissionMerdeka2017(int badges)
    {
        BackToModePicker();
        Scenes.Press("MissionMerdeka2017Button");
        if (!Scenes.RunUntil(Scenes.MissionMerdeka2017)) return false;
        StartLevel();
        for (int i = 1; i <= badges; i++) TouchNamed("MATABadge" + i);
        Console.WriteLine("Merdeka 2017: badges " + SimulationLevelManager.instance.collectedMATABadgeCount + "/" + SimulationLevelManager.instance.totalMATABadgeCount
            + " (panel " + MATABadgePanelController.instance.textMATABadgeCount.text + ")");
        TouchNamed("TrapTrigger");
        StartLevel();
        Console.WriteLine("Merdeka 2017 trap: player " + PlayerCharactersManager.instance.selectedPlayer.characterId + ", trap door "
            + (GameObject.Find("TrapDoor").GetComponent<Door>().isOpened ? "open" : "shut"));
        TouchNamed("SwitchTrigger");
        for (float t = 0f; t < 10f && UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Length == 0; t += 0.1f) Engine.Run(0.1f);
        StartLevel();
        return true;
    }

    static void RunMissionMerdeka2017Job()
    {
        // Lost: Alicia is beaten by the first soldier of the ambush; no revive taken, quit to level selection.
        if (!StartMissionMerdeka2017(1)) return;
        BeatenBy(UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().OrderBy(e => e.name).First());
        Engine.Run(2f);
        Console.WriteLine("Merdeka 2017 lost: game " + GameManager.instance.gameState + ", revive "
            + (((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController.viewState == ViewState.Shown ? "offered: declined" : "not offered"));
        Scenes.Tap("ReviveNo");
        Engine.Run(1f);
        Scenes.Tap("GameOverQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;

        // Won: both badges; Alicia shoots down both waves, the trap opens and Ali leads into the colosseum, where Alicia
        // paralyzes the walker with her lightning ball and shoots it down; the ending gives the perfect reward.
        if (!StartMissionMerdeka2017(2)) return;
        var spawner = UnityEngine.Object.FindObjectOfType<EnemyWavesSpawner>();
        while (!spawner.isAllWavesCleared && GameManager.instance.gameState == GameState.Started)
        {
            var soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Where(e => !e.isDestroyed).OrderBy(e => e.name).FirstOrDefault();
            if (soldier != null) ShootUntilKilled(soldier);
            else Engine.Run(0.5f);
        }
        StartLevel();
        Console.WriteLine("Merdeka 2017 ambush cleared: player " + PlayerCharactersManager.instance.selectedPlayer.characterId + ", trap door "
            + (GameObject.Find("TrapDoor").GetComponent<Door>().isOpened ? "open" : "shut") + ", Alicia hp " + PlayerCharactersManager.instance.GetPlayer(CharacterId.Alicia).hp);
        TouchNamed("ColosseumTrigger");
        StartLevel();
        var walker = UnityEngine.Object.FindObjectOfType<EnemyCodeAssaultWalker>();
        Console.WriteLine("Merdeka 2017 final trial: walker " + (walker.enabled ? "active" : "waiting") + ", hp " + walker.hp);
        int cron = (int)GameDataManager.gameData.currency;
        for (float t = 0f; t < 120f && !walker.isDestroyed; t += 1f / 30f)
        {
            foreach (Projectile shot in UnityEngine.Object.FindObjectsOfType<Projectile>().Where(p => !p.isDestroyed && p.ownerEntity is PlayerEntity))
                if ((shot.transform.position - walker.transform.position).magnitude < 3f)
                {
                    shot.gameObject.SendMessage("OnTriggerEnter", walker.mainCollider, SendMessageOptions.DontRequireReceiver);
                    Console.WriteLine("Merdeka 2017: " + shot.name + " hit the walker: hp " + walker.hp + (walker.isImmobilize ? " (paralyzed)" : ""));
                }
            Engine.Step(1f / 30f);
        }
        if (!Scenes.RunUntil("LevelSelection", 60f)) return;
        Console.WriteLine("Merdeka 2017 won: cron " + cron + " -> " + (int)GameDataManager.gameData.currency);
    }

    /// <summary>The soldier sees the player, and each shot of the player's weapon hits it (when it reaches it) until it is destroyed.</summary>
    static void ShootUntilKilled(Enemy enemy)
    {
        enemy.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        var button = UnityEngine.Object.FindObjectOfType<PrimaryActionButton>();
        while (!enemy.isDestroyed && GameManager.instance.gameState == GameState.Started)
        {
            button.OnPointerDown();
            Engine.Step(1f / 30f);
            button.OnPointerUp();
            Engine.Step(1f / 30f);
            Projectile shot = UnityEngine.Object.FindObjectsOfType<Projectile>().FirstOrDefault(p => !p.isDestroyed && p.ownerEntity == PlayerCharactersManager.instance.selectedPlayer);
            if (shot == null)
            {
                Console.WriteLine("No shot: " + string.Join(",", UnityEngine.Object.FindObjectsOfType<Projectile>().Select(p => p.name + " " + p.isDestroyed + " " + p.ownerEntity)) + " action " + PlayerCharactersManager.instance.selectedPlayer.actionController.enabled + " hurt " + PlayerCharactersManager.instance.selectedPlayer.isHurt);
                Engine.Run(0.5f);
                continue;
            }
            for (int i = 0; i < 30 && (shot.transform.position - enemy.transform.position).magnitude > 1.5f; i++) Engine.Step(1f / 30f);
            shot.gameObject.SendMessage("OnTriggerEnter", enemy.mainCollider, SendMessageOptions.DontRequireReceiver);
            Console.WriteLine(shot.name + " hit " + enemy.name + ": hp " + enemy.hp + (enemy.isDestroyed ? " (destroyed)" : ""));
            Engine.Run(1f);
        }
    }
}
