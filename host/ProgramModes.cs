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
        RunMissionMerdeka2018Job();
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
        FB.GraphResults["/me?fields=id,name"] = "{\"id\":\"" + FB.UserId + "\",\"name\":\"Player\"}";
        Scenes.ServeFriendScores(server);
        ShowRanking();
    }

    /// <summary>The friends' ranking from the mode picker: logged in to Facebook (when not yet), the game posts the total score
    /// to the server and lists the friends' scores with the player's; with <paramref name="share"/>, the player's score is
    /// shared from its details.</summary>
    static void ShowRanking(bool share = false)
    {
        BackToModePicker();
        Scenes.Press("RankingButton");
        if (!Scenes.RunUntil("Ranking")) return;
        Engine.Run(0.5f);
        if (!FacebookGameServicesManager.IsLoggedIn()) Scenes.Press("FacebookLoginButton");
        var panel = UnityEngine.Object.FindObjectOfType<RankingPanelController>();
        Scenes.StepUntilOnline(() => panel.rankingItemListController.listItems.Count > 0);
        Console.WriteLine("Ranking: total score " + GameDataManager.gameData.GetCompletedGameLevelScoreTotal() + " posted, the server keeps "
            + server.KeptScore("leaderboard", FB.UserId) + "; listed " + RankingList(panel.rankingItemListController) + "; player "
            + (panel.currentUserScoreInfo != null ? "No. " + panel.currentUserScoreInfo.rank : "not listed"));
        // The rows slide in, then the player taps the my score button.
        Engine.Run(1.5f);
        Scenes.Press("RankingMyScoreButton");
        Console.WriteLine("Ranking: my score button selects " + string.Join("", panel.rankingItemListController.listItems.Where(i => i.isSelected).Select(i => i.textName.text))
            + ", list scrolled to it (content at " + panel.rankingItemListController.scroller.content.anchoredPosition + ")");
        if (share)
        {
            RankingDetailsPanelController details = panel.rankingDetailsPanelController;
            Console.WriteLine("Facebook: logged in " + panel.facebookLoginPanelController.IsLoginCompleted() + ", name shown \"" + details.textName.text + "\", score " + details.textScore.text);
            Scenes.Press("ShareButton");
            Console.WriteLine("Facebook: the ranking's share button sent the app request \"" + FB.AppRequestMessages.LastOrDefault() + "\"");
        }
        Scenes.Press("RankingBackButton");
        Scenes.RunUntil("LevelSelection");
    }

    static string RankingList(RankingItemListController list)
    {
        return string.Join(", ", list.listItems.Select(i => i.textRank.text + " " + i.textName.text + " " + i.textScore.text));
    }

    static void RunRankedMissionJob()
    {
        BackToModePicker();
        Scenes.Press("RankedMissionModeButton");
        Engine.Run(0.5f);
        PrintRankedMissions();
        Scenes.Tap(RankedMissionItem(1));
        Scenes.Tap("RankedMissionGoButton");

        // Every rank 1 mission played for its goal, one after another: Continue goes on to the next mission, and after
        // the last one back to the ranked menu.
        for (int level = 1; level <= 10; level++)
        {
            if (!Scenes.RunUntil(RankedMissionInfoManager.GetLevelSceneName(level))) return;
            PlayWithNewcomer(RankedMissionInfoManager.GetMissionInfo());
            PlayRankedMission();
            ShowRankedResult();
            PrintNewcomerSave(RankedMissionInfoManager.GetMissionInfo());
            Scenes.Tap("RankedResultContinue");
        }
        if (!Scenes.RunUntil("LevelSelection")) return;

        // The records listed, and the next rank opens.
        Engine.Run(0.5f);
        PrintRankedMissions();
        Scenes.Tap("NextRankButton");
        Engine.Step();
        Console.WriteLine("Next rank: " + GameObject.Find("RankLabel").GetComponent<UnityEngine.UI.Text>().text + " (highest rank achieved "
            + GameDataManager.gameData.RankedMissionRankingRecord.highestRankAchieved + ")");
        PrintRankedMissions();
        Scenes.Tap("RankedMissionBackButton");
        Engine.Run(0.5f);
    }

    /// <summary>The mission played for its goal: a Demolition's soldiers destroyed, a Cron Rush's cron collected, then the
    /// goal reached (a time attack in time, an untouchable mission without a revive).</summary>
    static void PlayRankedMission()
    {
        RankedMissionInfo mission = RankedMissionInfoManager.GetMissionInfo();
        if (mission.missionType == RankedMissionType.EnemyCount)
        {
            StartLevel();
            foreach (EnemyCodeSoldier soldier in UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().OrderBy(e => e.name)) ShootUntilKilled(soldier);
        }
        PlayToGoal(mission.missionType == RankedMissionType.CronCount ? int.MaxValue : 2);
    }

    static RankedMissionListItem RankedMissionItem(int level)
    {
        return UnityEngine.Object.FindObjectsOfType<RankedMissionListItem>().First(i => i.level == level);
    }

    static void PrintRankedMissions()
    {
        var items = UnityEngine.Object.FindObjectsOfType<RankedMissionListItem>().OrderBy(i => i.level);
        Console.WriteLine("Ranked missions, " + GameObject.Find("RankLabel").GetComponent<UnityEngine.UI.Text>().text + ": "
            + string.Join(", ", items.Select(i => i.level + " " + i.currentState + (i.currentState == RankedMissionListItem.State.Ready ? " " + i.currentProgressText.text : "")))
            + "; 1: " + items.First().missionTitleText.text + " - " + items.First().missionDetailsText.text);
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
        while (levels.currentRoundIndex < 2 && GameManager.instance.gameState == GameState.Started) FightNearestArenaEnemy();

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
        GameObject.Find("RankingToggle").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        var list = menu.arenaRankingPanelController.rankingItemListController;
        Scenes.StepUntilOnline(() => list.listItems.Count > 0);
        Console.WriteLine("Arena ranking: the server keeps " + server.KeptScore("arena/" + ArenaId.HexZone, FB.UserId) + "; listed " + RankingList(list));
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
        WatchEnemyWaves();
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
        WaitForControl();
        Console.WriteLine("Merdeka 2017 ambush: wave " + (UnityEngine.Object.FindObjectOfType<EnemyWavesSpawner>().currentWaveIndex + 1) + ", Ali "
            + (PlayerCharactersManager.instance.GetPlayer(CharacterId.Ali).infiniteHp ? "kept alive" : "in danger") + " in the trap");
        return true;
    }

    /// <summary>Steps until an event that took the controls away gives them back.</summary>
    static void WaitForControl()
    {
        Engine.Run(0.5f);
        for (float t = 0f; t < 30f && !(GameInput.instance.enableInput && GameManager.instance.gameState == GameState.Started); t += 1f / 30f) Engine.Step(1f / 30f);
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

        // Won: both badges; Alicia bombs the first soldier with her fire bomb and shoots down the rest of both waves, the trap opens and Ali leads into the colosseum, where Alicia
        // paralyzes the walker with her lightning ball and shoots it down; the ending gives the perfect reward.
        if (!StartMissionMerdeka2017(2)) return;
        var spawner = UnityEngine.Object.FindObjectOfType<EnemyWavesSpawner>();
        ThrowFireBomb(1);
        for (int i = 0; i < 60 && !spawner.isAllWavesCleared && GameManager.instance.gameState == GameState.Started; i++)
        {
            var soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Where(e => !e.isDestroyed).OrderBy(e => e.name).FirstOrDefault();
            if (soldier != null) ShootUntilKilled(soldier);
            else Engine.Run(0.5f);
        }
        WaitForPlayer(CharacterId.Ali);
        Console.WriteLine("Merdeka 2017 ambush cleared: player " + PlayerCharactersManager.instance.selectedPlayer.characterId + ", trap door "
            + (GameObject.Find("TrapDoor").GetComponent<Door>().isOpened ? "open" : "shut") + ", Alicia hp " + PlayerCharactersManager.instance.GetPlayer(CharacterId.Alicia).hp);
        // Ali walks out of the opened trap to the colosseum's gate.
        PlayerCharactersManager.instance.selectedPlayer.transform.position = GameObject.Find("ColosseumTrigger").transform.position + Vector3.up * 0.1f;
        TouchNamed("ColosseumTrigger");
        WaitForControl();
        var walker = UnityEngine.Object.FindObjectOfType<EnemyCodeAssaultWalker>();
        Console.WriteLine("Merdeka 2017 final trial: walker " + (walker.enabled ? "active" : "waiting") + ", hp " + walker.hp);
        int cron = (int)GameDataManager.gameData.currency;
        FightWalker(walker);
        if (!Scenes.RunUntil("LevelSelection", 60f)) return;
        Console.WriteLine("Merdeka 2017 won: cron " + cron + " -> " + (int)GameDataManager.gameData.currency);
    }

    /// <summary>The walker fight: Ali throws his yoyo at the walker whenever it goes for Alicia (so that she can stop and charge her
    /// lightning ball) and while it is paralyzed; each shot of theirs that reaches the walker hits it.</summary>
    static void FightWalker(EnemyCodeAssaultWalker walker)
    {
        PlayerEntity ali = PlayerCharactersManager.instance.selectedPlayer;
        var button = UnityEngine.Object.FindObjectOfType<PrimaryActionButton>();
        var hit = new System.Collections.Generic.HashSet<Projectile>();
        VirtualJoystick stick = ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
        float nextThrow = 0f;
        for (float t = 0f; t < 240f && !walker.isDestroyed && GameManager.instance.gameState == GameState.Started; t += 1f / 30f)
        {
            if (t >= nextThrow && (walker.currentTarget != ali || walker.isImmobilize))
            {
                button.OnPointerDown();
                Engine.Step(1f / 30f);
                button.OnPointerUp();
                nextThrow = t + 1f;
            }
            // While the walker is after Ali, he runs circles around it on the stick, so that it cannot turn its laser onto him.
            Vector3 away = ali.transform.position - walker.transform.position;
            away.y = 0f;
            Vector3 run = walker.currentTarget == ali && !walker.isImmobilize
                ? (Vector3.Cross(Vector3.up, away).normalized + away.normalized * Mathf.Clamp(6f - away.magnitude, -1f, 1f)).normalized : Vector3.zero;
            stick.axis = new Vector2(run.x, run.z);
            hit.RemoveWhere(p => p.isDestroyed || !p.gameObject.activeInHierarchy);
            foreach (Projectile shot in UnityEngine.Object.FindObjectsOfType<Projectile>().Where(p => !p.isDestroyed && p.ownerEntity is PlayerEntity && !hit.Contains(p)))
                if ((shot.transform.position - walker.transform.position).magnitude < 3f)
                {
                    hit.Add(shot);
                    bool paralyzed = walker.isImmobilize;
                    shot.gameObject.SendMessage("OnTriggerEnter", walker.mainCollider, SendMessageOptions.DontRequireReceiver);
                    if (walker.isImmobilize != paralyzed || walker.isDestroyed || shot is LightningBall)
                        Console.WriteLine("Merdeka 2017 at " + t.ToString("0") + " s: " + ((PlayerEntity)shot.ownerEntity).characterId + "'s " + shot.name.Replace("(Clone)", "")
                            + " hit the walker: hp " + walker.hp + (walker.isDestroyed ? " (destroyed)" : walker.isImmobilize ? " (paralyzed)" : ""));
                }
            Engine.Step(1f / 30f);
        }
    }

    /// <summary>The enemy sees the player, and each shot of the player's weapon (or gadget <paramref name="gadget"/>) hits it when it
    /// reaches it, until it is destroyed.</summary>
    static void ShootUntilKilled(Enemy enemy, int gadget = -1)
    {
        enemy.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        var button = UnityEngine.Object.FindObjectOfType<PrimaryActionButton>();
        var actions = (PlayerActionController)PlayerCharactersManager.instance.selectedPlayer.actionController;
        int hits = 0;
        string shotName = "", enemyName = enemy.name.Replace("(Clone)", "");
        for (int tries = 0; tries < 30 && !enemy.isDestroyed && GameManager.instance.gameState == GameState.Started; tries++)
        {
            if (gadget < 0) button.OnPointerDown();
            else actions.OnSecondaryActionButtonDown(gadget);
            Engine.Step(1f / 30f);
            if (gadget < 0) button.OnPointerUp();
            else actions.OnSecondaryActionButtonUp(gadget);
            Engine.Step(1f / 30f);
            Projectile shot = UnityEngine.Object.FindObjectsOfType<Projectile>().FirstOrDefault(p => !p.isDestroyed && p.ownerEntity == actions.playerEntity);
            if (shot == null) continue;
            for (int i = 0; i < 30 && (shot.transform.position - enemy.transform.position).magnitude > 1.5f; i++) Engine.Step(1f / 30f);
            shot.gameObject.SendMessage("OnTriggerEnter", enemy.mainCollider, SendMessageOptions.DontRequireReceiver);
            hits++;
            shotName = shot.name.Replace("(Clone)", "");
            if (!enemy.isDestroyed) Engine.Run(1f);
        }
        Console.WriteLine(actions.playerEntity.characterId + "'s " + shotName + " hit " + enemyName + " " + hits + " times: "
            + (enemy.isDestroyed ? "destroyed" : "hp " + enemy.hp));
    }

    /// <summary>Opens Mission Merdeka 2018 from the mode picker and steps through the prologue until the flag's defence begins.</summary>
    static bool StartMissionMerdeka2018()
    {
        BackToModePicker();
        Scenes.Press("MissionMerdeka2018Button");
        if (!Scenes.RunUntil(Scenes.MissionMerdeka2018)) return false;
        for (float t = 0f; t < 60f && UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.FlagStatsPanelController>() == null; t += 1f / 30f) Engine.Step(1f / 30f);
        WaitForControl();
        var players = PlayerCharactersManager.instance;
        Console.WriteLine("Merdeka 2018 flag defence: player " + players.selectedPlayer.characterId + ", players " + string.Join("/", players.players.Select(p => p.characterId))
            + ", guarding the flag " + string.Join("/", players.allPlayers.Where(p => !players.players.Contains(p) && p.gameObject.activeSelf).Select(p => p.characterId))
            + ", flag " + GameObject.Find("TextTotalHpPercent").GetComponent<UnityEngine.UI.Text>().text);
        return true;
    }

    static EnemyCodeSoldier NextHordeSoldier()
    {
        for (float t = 0f; t < 10f; t += 0.1f)
        {
            var soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>().Where(e => !e.isDestroyed && e.transform.parent != null && e.transform.parent.name == "HordeEnemies").OrderBy(e => e.name).FirstOrDefault();
            if (soldier != null) return soldier;
            Engine.Run(0.1f);
        }
        return null;
    }

    /// <summary>Steps until <paramref name="id"/> is the player and the controls are back.</summary>
    static void WaitForPlayer(CharacterId id)
    {
        for (float t = 0f; t < 120f && !(PlayerCharactersManager.instance.selectedPlayer != null && PlayerCharactersManager.instance.selectedPlayer.characterId == id
            && GameInput.instance.enableInput); t += 1f / 30f) Engine.Step(1f / 30f);
    }

    static void RunMissionMerdeka2018Job()
    {
        // Lost: the first soldier of the horde goes at Bakar, who raises his plasma shield; the horde's soldiers reach the flag
        // and all beat it down together; no revive, quit to level selection.
        if (!StartMissionMerdeka2018()) return;
        SwingAtBakar((EnemyCodeSoldier_Baton)NextHordeSoldier());
        var flag = UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.FlagEntity>();
        for (var soldier = NextHordeSoldier(); soldier != null && !flag.isDestroyed && GameManager.instance.gameState == GameState.Started; soldier = NextHordeSoldier())
        {
            foreach (var hordeSoldier in UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier_Baton>().Where(e => !e.isDestroyed && e.transform.parent == soldier.transform.parent))
                SwingAt(hordeSoldier, flag.mainCollider);
            Engine.Run(0.5f);
        }
        Engine.Run(3f);
        Console.WriteLine("Merdeka 2018 lost: flag hp " + flag.hp + ", game " + GameManager.instance.gameState + ", revive " + (GameManager.instance.CanRevive() ? "offered" : "not offered"));
        Scenes.Tap("GameOverQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;

        // Won: Ali beats the horde until the barrier goes up; leaping to the artillery he beats both gold soldiers and the
        // operators; in the siege Lanbetec is revealed and brings Trez down with his lollipop sticks; Comot switches the
        // stadium's system on, the ceremony opens and the ending gives the perfect reward.
        if (!StartMissionMerdeka2018()) return;
        Console.WriteLine("Merdeka 2018 entrance hooks during the flag defence: " + EntranceHooks());
        var horde = UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.EnemyHordeManager>();
        for (var soldier = NextHordeSoldier(); soldier != null && horde.destroyedEnemyCount < 4 && GameManager.instance.gameState == GameState.Started; soldier = NextHordeSoldier())
            ShootUntilKilled(soldier);
        for (float t = 0f; t < 60f && UnityEngine.Object.FindObjectOfType<MissionMerdeka2018.GoldEnemyTag>() == null; t += 1f / 30f) Engine.Step(1f / 30f);
        WaitForControl();
        var artillery = UnityEngine.Object.FindObjectsOfType<MissionMerdeka2018.ArtilleryWeapon>();
        Console.WriteLine("Merdeka 2018 horde held off (" + horde.destroyedEnemyCount + " destroyed): artillery pieces firing " + artillery.Count(a => a.isOn)
            + ", player at " + PlayerCharactersManager.instance.selectedPlayer.transform.position + ", gold soldiers " + MissionMerdeka2018.GoldEnemyPanelController.instance.textEnemyCount.text);
        Console.WriteLine("Merdeka 2018 entrance hooks after the flag defence: " + EntranceHooks());
        foreach (string name in new[] { "GoldCodeSoldier1", "GoldCodeSoldier2", "ArtilleryOperator1", "ArtilleryOperator2" })
            ShootUntilKilled(GameObject.Find(name).GetComponent<Enemy>());
        Console.WriteLine("Merdeka 2018 artillery silenced: pieces firing " + artillery.Count(a => a.isOn) + ", gold soldiers " + MissionMerdeka2018.GoldEnemyPanelController.instance.textEnemyCount.text);
        WaitForPlayer(CharacterId.Lanbetec);
        var trez = UnityEngine.Object.FindObjectOfType<EnemyBoss_Trez>();
        Console.WriteLine("Merdeka 2018 siege: Lanbetec revealed and playing, Trez " + (trez.enabled ? "fighting" : "waiting") + ", hp " + trez.hp);
        PlayLanbetecGadgets();
        ShootUntilKilled(trez, 1);
        WaitForPlayer(CharacterId.Comot);
        Console.WriteLine("Merdeka 2018 control room: player " + PlayerCharactersManager.instance.selectedPlayer.characterId + ", players " + PlayerCharactersManager.instance.players.Count);
        int cron = (int)GameDataManager.gameData.currency;
        TouchNamed("SystemSwitchTrigger");
        if (!Scenes.RunUntil("LevelSelection", 60f)) return;
        Console.WriteLine("Merdeka 2018 won: cron " + cron + " -> " + (int)GameDataManager.gameData.currency);
    }
}
