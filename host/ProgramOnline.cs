using System;
using System.IO;
using System.Linq;
using com.adjust.sdk;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The online jobs, with the server stand-in running: two launches on a new data folder (the dataset compared with the
/// build and the update offered, the update prompt leading to the game update scene, whose bundles are downloaded after a
/// corrupt file failed, the save synced to the cloud and, with the local save lost, loaded back, then the server's pop-up message),
/// a level where a rewarded ad revives the player and the result shares the score on Facebook, the friends' ranking whose details
/// share the player's score, and what the analytics stand-ins were given.
/// </summary>
public static partial class Program
{
    static partial void RunOnlineJobs()
    {
        string dir = Application.persistentDataPath + "-online";
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        {
            Scenes.ServeOnlineContent(server, "1.1");

            // First launch: the dataset is newer than the build, so the update is offered (answered No).
            Scenes.Setup(dir);
            GameDataManager.Load();
            if (!Start(dir, LocalizationManager.currentLanguage))
            {
                Console.WriteLine("Online: stopped in scene " + Scenes.current);
                return;
            }
            Console.WriteLine("Update: dataset " + GameBundleManager.downloadedGameBundleDataset.version + " downloaded from the server stand-in, build " + ApplicationInfo.version);
            ShowStartEvent(false);
            SyncToCloud();
            DownloadFromGameUpdate(server);

            // Second launch with the local save lost: the bundle check, then the save loaded back from the cloud.
            File.Delete(Path.Combine(dir, "GameData.dat"));
            if (!Relaunch(dir))
            {
                Console.WriteLine("Online: stopped in scene " + Scenes.current);
                return;
            }
            Console.WriteLine("Cloud: loaded back, play time " + GameDataManager.gameData.totalPlayTime.ToString("0.0") + " s, cron " + (int)GameDataManager.gameData.currency);
            ShowPopUpMessage();

            ReviveWithRewardedAd();
            // The ranking on this save: the same Facebook user, a lower total posted; the server keeps the best. Ten more
            // friends make a list of 13 rows; the player's score is shared from its details.
            Scenes.ServeMoreFriendScores(server);
            ShowRanking(true);
            RegisterAchievementsWithGraph();
            Console.WriteLine("Server stand-in served: " + string.Join(", ", server.Requests.Distinct()));
        }
        PrintAnalytics();
    }

    /// <summary>A later start with a server pop-up: level selection's InitialGameEventsController plays the game's
    /// PopUpMessageEvent, which shows the pop-up message view; its reward is taken.</summary>
    static void ShowPopUpMessage()
    {
        var view = UnityEngine.Object.FindObjectOfType<PopUpMessageViewController>();
        if (!Scenes.StepUntilOnline(() => view.viewState == ViewState.Shown && view.messageInfoImageTexture != null))
        {
            Console.WriteLine("Pop-up: not shown");
            return;
        }
        ShowStartEvent(false);
        Console.WriteLine("Pop-up: \"" + view.messageInfo.name + "\" (" + view.messageInfo.type + ") shown with its " + view.messageInfoImageTexture.width + "x"
            + view.messageInfoImageTexture.height + " image, button \"" + view.textButton.text + "\"");
        int cron = GameDataManager.gameData.currency;
        Scenes.Press("ButtonPopUpMessage");
        Engine.Run(0.5f);
        Console.WriteLine("Pop-up: reward taken, cron " + cron + " -> " + (int)GameDataManager.gameData.currency + "; another pop-up: " + PopUpMessageLoader.instance.HasNewPopUpMessage());
    }

    /// <summary>Cloud sync turned on in level selection's settings panel: the save goes to the cloud.</summary>
    static void SyncToCloud()
    {
        bool saved = false;
        GameDataCloudSyncManager.controller.GameDataSavedEvent += result => saved |= result;
        Scenes.Press("ButtonSettings");
        UnityEngine.Object.FindObjectOfType<SettingsPanelController>().toggleCloudSync.isOn = true;
        Scenes.Press("ButtonCloseSettings");
        Engine.Run(0.5f);
        Console.WriteLine("Cloud: sync on, save written to the cloud " + saved + ", play time " + GameDataManager.gameData.totalPlayTime.ToString("0.0") + " s, cron " + (int)GameDataManager.gameData.currency);
    }

    /// <summary>The game update scene lists the dataset's bundles; download all fails (the server answers a corrupt file
    /// once), the retry downloads the good one.</summary>
    static void DownloadFromGameUpdate(GameServer server)
    {
        // The update prompt's game update button (lifted onto the prompt) leads there.
        Scenes.Press("ButtonDownload");
        if (!Scenes.RunUntil(ProjectConstants.Scenes.GAME_UPDATE)) return;
        var panel = UnityEngine.Object.FindObjectOfType<GameUpdatePanelController>();
        Scenes.StepUntilOnline(() => panel.updateLoadingState != GameUpdatePanelController.UpdateLoadingState.Loading);
        Action printList = () => Console.WriteLine("Game update: " + string.Join(", ", panel.gameUpdateItemListController.listItems.Select(i => i.textName.text + " (" + i.textSize.text + ")"
            + (i.iconDownload.activeSelf ? " to download" : i.iconInstalled.activeSelf ? " installed" : ""))) + "; download all " + (panel.buttonDownloadAll.interactable ? "on" : "off"));
        printList();
        AssetBundleDownloadPanelController download = panel.assetBundleDownloadPanelController;
        Scenes.ServeCorruptBundle(server, 1);
        Scenes.Press("ButtonDownloadAll");
        Console.WriteLine("Game update: \"" + download.textPromptMessage.text + "\" -> Yes");
        Scenes.Press("ButtonAcceptDownload");
        Scenes.StepUntilOnline(() => download.currentState != AssetBundleDownloadPanelController.State.Downloading);
        Console.WriteLine("Game update: download " + download.currentState + (download.downloadFailedPanel.activeSelf ? ", retry offered" : "") + "; corrupt file kept in the cache "
            + Caching.IsVersionCached("1", GameBundleManager.downloadedGameBundleDataset.bundleInfoList[0].version));
        Scenes.ServeBundle(server);
        Scenes.Press("ButtonRetryDownload");
        Scenes.StepUntilOnline(() => download.currentState != AssetBundleDownloadPanelController.State.Downloading);
        GameBundleInfo bundle = GameBundleManager.downloadedGameBundleDataset.bundleInfoList[0];
        Console.WriteLine("Game update: retry " + download.currentState + ", progress " + download.downloadProgressMeter.textProgress.text + ", kept in the cache "
            + Caching.IsVersionCached(bundle.id.ToString(), bundle.version) + ", cached bundle list " + File.ReadAllText(Path.Combine(Application.persistentDataPath, "CachedBundleInfoList.xml")).Contains("<version>" + bundle.version + "</version>"));
        Scenes.Press("ButtonCompleteDownload");
        Engine.Run(0.5f);
        printList();
    }

    /// <summary>
    /// A later launch on the same folder: Preloading offers the bundles still to download (accepted), then the title
    /// and, with cloud sync on, the cloud sync scene before level selection.
    /// </summary>
    static bool Relaunch(string dir)
    {
        Scenes.Setup(dir);
        bool saved = GameDataManager.IsGameDataFileExisted();
        GameDataManager.Load();
        Console.WriteLine("Launch: save " + (saved ? "read" : "lost, new one made") + ", play time " + GameDataManager.gameData.totalPlayTime.ToString("0.0") + " s, cron " + (int)GameDataManager.gameData.currency);
        SceneManager.LoadScene("Preloading");
        bool reached = Scenes.StepUntilOnline(() =>
        {
            var download = AssetBundleDownloadPanelController.instance;
            if (MessageBox.current != null)
            {
                Console.WriteLine("Message: " + MessageBox.current.message + " -> No");
                MessageBox.current.Answer(MessageBoxResult.No);
            }
            else if (download != null && download.viewState == ViewState.Shown && download.currentState == AssetBundleDownloadPanelController.State.DownloadPrompt)
            {
                Console.WriteLine("Bundles: \"" + download.textPromptMessage.text + "\" -> Yes");
                Scenes.Press("ButtonAcceptDownload");
            }
            else if (download != null && download.viewState == ViewState.Shown && download.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted)
            {
                Console.WriteLine("Bundles: downloaded");
                Scenes.Press("ButtonCompleteDownload");
            }
            return Scenes.current == "Splash";
        }, 30f);
        if (!reached || !Scenes.RunUntil("Title")) return false;
        Scenes.Press("StartButton");
        return Scenes.RunUntil("CloudSync") && Scenes.StepUntilOnline(() => Scenes.current == "LevelSelection" && !GameSceneManager.IsTransitioning());
    }

    /// <summary>
    /// Level 1: the level's posters show the server's poster ad; the player is killed and revived by a rewarded ad, then
    /// wins, doubles the level's cron by another one, shares the score from the result and sees an interstitial on the way back.
    /// </summary>
    static void ReviveWithRewardedAd()
    {
        GameSceneManager.GoToScene(LevelInfoManager.GetLevelSceneName(1), false);
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(1))) return;
        PosterObjectManager posters = UnityEngine.Object.FindObjectOfType<PosterObjectManager>();
        WaitUntilStarted();
        Scenes.StepUntilOnline(() => posters.posterObjects[0].contentRenderer.material.mainTexture != null);
        Texture poster = posters.posterObjects[0].contentRenderer.material.mainTexture;
        Console.WriteLine("Poster: level " + LevelInfoManager.GetCurrentLevel() + " shows " + (poster != null ? "the server's poster " + poster.width + "x" + poster.height : "nothing"));

        var gameManager = GameManager.instance;
        int cron = GameDataManager.gameData.currency;
        PlayerCharactersManager.instance.selectedPlayer.Kill();
        var revival = ((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController;
        Scenes.StepUntilOnline(() => revival.viewState == ViewState.Shown);
        Console.WriteLine("Game over: revive offered, video ad " + (revival.buttonShowVideoAd.interactable ? "ready" : "not ready") + ", cron " + cron + " for " + gameManager.currentRevivalCost);
        Scenes.Tap("ReviveVideo");
        WaitUntilStarted();
        Console.WriteLine("Rewarded ad watched: revived " + revival.hasCompletedVideoReward + ", hp " + PlayerCharactersManager.instance.selectedPlayer.hp + ", revivals "
            + gameManager.revivalCount + ", cron " + (int)GameDataManager.gameData.currency + " (no cost)");

        // The goal after the crons: the result offers to double the level's cron for a rewarded ad, then the
        // interstitial is shown on the way back when one is due.
        Collider player = PlayerCharactersManager.instance.selectedPlayer.mainCollider;
        foreach (CronBlock block in UnityEngine.Object.FindObjectsOfType<CronBlock>()) block.gameObject.SendMessage("OnTriggerEnter", player, SendMessageOptions.DontRequireReceiver);
        UnityEngine.Object.FindObjectOfType<LevelGoalTrigger>().gameObject.SendMessage("OnTriggerEnter", player, SendMessageOptions.DontRequireReceiver);
        if (Scenes.StepUntilOnline(() => MessageBox.current != null))
        {
            cron = GameDataManager.gameData.currency;
            Console.WriteLine("Message: " + MessageBox.current.message + " -> Yes");
            MessageBox.current.Answer(MessageBoxResult.Yes);
            Engine.Run(1f);
            Console.WriteLine("Rewarded ad watched: cron " + cron + " -> " + (int)GameDataManager.gameData.currency + " (level's cron " + (int)gameManager.collectedCronCount + " given again)");
        }
        Scenes.Tap("ResultShare");
        Console.WriteLine("Facebook: the result's share button shared the score on the feed, link " + FB.SharedLinks.LastOrDefault() + ", caption \"" + FB.FeedCaptions.LastOrDefault() + "\"");
        Scenes.Tap("ResultQuit");
        Scenes.RunUntil("LevelSelection");
        Console.WriteLine("Interstitial: " + (Scenes.entered.LastIndexOf(ProjectConstants.Scenes.ADVERTISEMENT) > Scenes.entered.LastIndexOf(LevelInfoManager.GetLevelSceneName(1))
            ? "shown in the Advertisement scene on the way to level selection" : "not due yet, straight to level selection"));
    }

    static void WaitUntilStarted()
    {
        Scenes.StepUntilOnline(() =>
        {
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            return GameManager.instance.gameState == GameState.Started && !GameEventManager.instance.isProcessingEvent;
        });
    }

    static void PrintAnalytics()
    {
        var comScore = ComScoreNative.Analytics;
        Console.WriteLine("Analytics: comScore started " + comScore.Started + ", publishers " + string.Join(", ", ComScore.Analytics.Configuration.PublisherConfigurations.Select(p => p.PublisherId)));
        AdjustConfig adjust = Adjust.StartedConfigs.LastOrDefault();
        Console.WriteLine("Analytics: Adjust started " + Adjust.StartedConfigs.Count + "x, app token " + (adjust != null ? adjust.appToken + " (" + adjust.environment + ")" : "-")
            + "; events " + string.Join(", ", Adjust.TrackedEvents.GroupBy(e => e.eventToken).Select(g => g.Key.Replace("YOUR_ADJUST_EVENT_TOKEN_", "") + " x" + g.Count())));
        Console.WriteLine("Analytics: Firebase dependency checks " + Firebase.FirebaseApp.DependencyChecks + ", AdWords conversion id " + AdWordsConversionReporter.AndroidConversionId
            + " (init " + AdWordsConversionReporter.InitCount + "x), Lotame " + (LotameManager.instance != null ? "started" : "not started"));
        Console.WriteLine("Analytics: Lotame events at the server stand-in: " + string.Join(", ", server.LotameEvents.GroupBy(e => e["seg"] + " (" + e["dt"] + " " + e["mid"] + ")").Select(g => g.Key + " x" + g.Count())));
        Console.WriteLine("Analytics: Unity Analytics events " + string.Join(", ", UnityEngine.Analytics.Analytics.recordedCustomEvents.GroupBy(e => e.Key).Select(g => g.Key + " x" + g.Count())));
    }
}
