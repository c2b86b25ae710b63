/*
 * Tests the game's online start-up against a local GameServer. The preloading scene fetches the
 * bundle dataset, compares its version with the build and may offer an update, and later starts
 * show the server's pop-up. Other tests cover retried downloads, cloud save sync, rewarded-ad
 * revival, reported events and achievement registration. Most tests start from TestGame.Fresh and
 * serve content through Scenes helpers before a scene or Program.Start runs. Preload is the shared
 * entry: it waits for the first prompt or for the splash scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Loads the preloading scene and steps online until it either raises a message box or moves on
    /// to Splash, so callers read MessageBox.current to learn which way it went; FindObjectOfType
    /// gives null if no such panel is loaded.
    /// </summary>
    static PreloadingPanelController Preload()
    {
        SceneManager.LoadScene("Preloading");
        Assert.True(Scenes.StepUntilOnline(() => MessageBox.current != null || Scenes.current == "Splash"));
        return Object.FindObjectOfType<PreloadingPanelController>();
    }

    /// <summary>
    /// Versions compare part by part as numbers, not as text. 1.10 is newer than 1.9, so an update
    /// is offered; 1.0.0 is not newer than 1.0, so none is.
    /// </summary>
    [Theory]
    [InlineData("1.9", "1.10", true)]
    [InlineData("1.0", "1.0.0", false)]
    [InlineData("1.10", "1.9", false)]
    public void UpdateIsOfferedWhenTheDatasetVersionIsNewerThanTheBuild(string build, string dataset, bool offered)
    {
        TestGame.Fresh();
        string version = Application.version;
        // The build version is swapped for this case's and put back in the finally block, so a
        // failed assert does not leave later tests on this case's build.
        Application.version = build;
        try
        {
            using (var server = new GameServer())
            {
                Scenes.ServeOnlineContent(server, dataset);
                PreloadingPanelController panel = Preload();
                // The dataset is downloaded whether or not an update is offered; only the message
                // box depends on the comparison.
                Assert.Equal(dataset, GameBundleManager.downloadedGameBundleDataset.version);
                Assert.Equal(offered, MessageBox.current != null);
                if (offered)
                {
                    Assert.Equal(panel.promptGameUpdateMessage, MessageBox.current.message);
                    // Answering Yes goes on to Splash and opens the store page; only the last
                    // opened URL is checked.
                    MessageBox.current.Answer(MessageBoxResult.Yes);
                    Assert.True(Scenes.RunUntil("Splash"));
                    Assert.Equal(ApplicationInfo.GooglePlayStoreUrl, Application.openedUrls[Application.openedUrls.Count - 1]);
                }
            }
        }
        finally
        {
            Application.version = version;
        }
    }

    [Fact]
    public void PopUpWhoseImageFailsShowsItsContentWithoutTheImage()
    {
        string dir = TestGame.Fresh();
        using (var server = new GameServer())
        {
            Scenes.ServeOnlineContent(server, Application.version);
            // The dataset is replaced with one that lists no bundles, so no bundle download is
            // offered before the pop-up.
            server.Put(new System.Uri(GameServerAPI.GameBundleDatasetUrl).AbsolutePath, "{\"version\":\"" + Application.version + "\",\"bundleInfoList\":[]}");
            // The welcome image path returns an HTML body, so the image cannot load as a picture.
            server.Put("/images/welcome.png", "<html>404</html>");
            Assert.True(Program.Start(dir));
            // Two starts on the same save directory, since the server's pop-up comes on a start
            // after the first, as the next test also expects.
            Assert.True(Program.Start(dir));
            var view = Object.FindObjectOfType<PopUpMessageViewController>();
            Assert.True(Scenes.StepUntilOnline(() => view.viewState == ViewState.Shown));
            // After a further second, the checks see the view past its loading step: loading
            // hidden, content shown, image object hidden.
            Engine.Run(1f);
            Assert.False(view.loadingPanel.activeSelf);
            Assert.True(view.contentPanel.activeSelf);
            Assert.False(view.messageImage.gameObject.activeSelf);
        }
    }

    [Fact]
    public void FirstStartShowsTheUpdatePromptAndALaterStartTheServersPopUp()
    {
        string dir = TestGame.Fresh();
        using (var server = new GameServer())
        {
            Scenes.ServeOnlineContent(server, Application.version);
            Assert.True(Program.Start(dir));
            Engine.Run(0.5f);
            // On the first start, the download button sits inside the update prompt and shows its
            // notification icon, while the pop-up view stays closed.
            GameObject prompt = GameObject.Find("ProceedGameUpdatePanel"), download = GameObject.Find("ButtonDownload");
            Assert.Equal(ViewState.Shown, prompt.GetComponent<UIViewController>().viewState);
            Assert.Equal(prompt.transform, download.transform.parent);
            Assert.True(download.GetComponent<IconNotificationGameUpdate>().icon.activeSelf);
            Assert.Equal(ViewState.Closed, Object.FindObjectOfType<PopUpMessageViewController>().viewState);

            // A later start, the dataset's bundles no longer listed (so no download is offered on the way).
            server.Put(new System.Uri(GameServerAPI.GameBundleDatasetUrl).AbsolutePath, "{\"version\":\"" + Application.version + "\",\"bundleInfoList\":[]}");
            Assert.True(Program.Start(dir));
            var view = Object.FindObjectOfType<PopUpMessageViewController>();
            Assert.True(Scenes.StepUntilOnline(() => view.viewState == ViewState.Shown));
            // On the later start, the pop-up shown is the server's message named welcome, and the
            // update prompt is closed.
            Assert.Equal("welcome", view.messageInfo.name);
            Assert.Equal(ViewState.Closed, GameObject.Find("ProceedGameUpdatePanel").GetComponent<UIViewController>().viewState);
        }
    }

    [Fact]
    public void FailedDownloadsOfferARetryThatDownloads()
    {
        TestGame.Fresh();
        // The bundle cache is cleared, so the closing IsVersionCached check can pass only through
        // this test's retried download.
        Caching.ClearCache();
        using (var server = new GameServer())
        {
            // The dataset: the connection fails, the retry prompt is answered Yes once the server has it.
            PreloadingPanelController panel = Preload();
            Assert.Equal(panel.promptConnectionRetryMessage, MessageBox.current.message);
            // Content is served only now, between the failure and the Yes, so the retry is what
            // fetches the dataset.
            Scenes.ServeOnlineContent(server, Application.version);
            MessageBox.current.Answer(MessageBoxResult.Yes);
            Assert.True(Scenes.StepUntilOnline(() => Scenes.current == "Splash"));
            Assert.Equal(Application.version, GameBundleManager.downloadedGameBundleDataset.version);

            // A bundle from the game update scene: not on the server yet, so it fails; the retry downloads and keeps it.
            TestGame.Load(ProjectConstants.Scenes.GAME_UPDATE);
            var update = Object.FindObjectOfType<GameUpdatePanelController>();
            // The test waits until the download-all button becomes interactable before pressing
            // it.
            Assert.True(Scenes.StepUntilOnline(() => update.buttonDownloadAll.interactable));
            AssetBundleDownloadPanelController download = update.assetBundleDownloadPanelController;
            Scenes.Press("ButtonDownloadAll");
            Scenes.Press("ButtonAcceptDownload");
            // No bundle is served yet, so the download ends in DownloadFailed and its failure
            // panel shows.
            Assert.True(Scenes.StepUntilOnline(() => download.currentState == AssetBundleDownloadPanelController.State.DownloadFailed));
            Assert.True(download.downloadFailedPanel.activeSelf);
            // Serving the bundle before Retry lets the second attempt reach DownloadCompleted.
            Scenes.ServeBundle(server);
            Scenes.Press("ButtonRetryDownload");
            Assert.True(Scenes.StepUntilOnline(() => download.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted));
            Assert.True(Caching.IsVersionCached("1", 2));
        }
    }

    /// <summary>
    /// The cloud save carries 777 extra currency. With local 100 and cloud 500, the local save is
    /// refused and the sync keeps the cloud save, so currency is 777. With local 500 and cloud 100,
    /// the local save is written and currency stays 0.
    /// </summary>
    [Theory]
    [InlineData(100f, 500f, false, 777)]
    [InlineData(500f, 100f, true, 0)]
    public void CloudSyncKeepsTheSaveWithTheLongerPlayTime(float localPlayTime, float cloudPlayTime, bool localSaved, int cron)
    {
        TestGame.Fresh();
        GameSettingsManager.Set(GameSettings.Field.EnableCloudSync, true);
        GameDataCloudSyncController cloud = GameDataCloudSyncManager.controller;
        cloud.Init();
        // cloudData is built by a binary round trip of the live save, then gets 777 currency and
        // its own play time.
        var cloudData = (GameData)DataSerializer.DeserializeBinaryData(DataSerializer.SerializeBinaryData(GameDataManager.gameData));
        cloudData.AddCurrency(777);
        cloudData.OnPreSave();
        // Play time is set after OnPreSave, so nothing OnPreSave changes can alter the time this
        // case compares.
        cloudData.totalPlayTime = cloudPlayTime;
        cloud.SaveGameData(cloudData);

        bool saved = false;
        // The handler is attached after the cloud copy was saved, so it records only the result of
        // the local save.
        cloud.GameDataSavedEvent += result => saved = result;
        GameDataManager.gameData.totalPlayTime = localPlayTime;
        cloud.SaveGameData(GameDataManager.gameData);
        Assert.Equal(localSaved, saved);

        TestGame.Load("CloudSync");
        Assert.True(Scenes.RunUntil("LevelSelection"));
        Assert.Equal(cron, (int)GameDataManager.gameData.currency);
        // Either way, the kept save holds the larger play time, checked within 0.5.
        Assert.Equal(System.Math.Max(localPlayTime, cloudPlayTime), GameDataManager.gameData.totalPlayTime, 0.5f);
    }

    [Fact]
    public void RewardedAdRevivesThePlayerWithoutCost()
    {
        TestGame.Fresh();
        Scenes.AddMobileAdsManager();
        TestGame.Load(LevelInfoManager.GetLevelSceneName(1));
        Assert.True(Scenes.StepUntilOnline(() =>
        {
            // The tutorial is closed whenever it shows, so the level can reach Started with no
            // event running.
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            return GameManager.instance.gameState == GameState.Started && !GameEventManager.instance.isProcessingEvent;
        }));
        // Currency is read before the death, so the last assert can show that the revival cost
        // nothing.
        int cron = GameDataManager.gameData.currency;
        PlayerCharactersManager.instance.selectedPlayer.Kill();
        var revival = ((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController;
        Assert.True(Scenes.StepUntilOnline(() => revival.viewState == ViewState.Shown));
        // The Yes button is not interactable while the offer is shown; the test revives through
        // the video instead.
        Assert.False(revival.buttonYes.interactable);

        Scenes.Tap("ReviveVideo");
        Assert.True(Scenes.StepUntilOnline(() => GameManager.instance.gameState == GameState.Started));
        Assert.True(revival.hasCompletedVideoReward);
        // One revival is counted, and the player is back with hp above zero.
        Assert.Equal(1, GameManager.instance.revivalCount);
        Assert.True(PlayerCharactersManager.instance.selectedPlayer.hp > 0);
        Assert.Equal(cron, (int)GameDataManager.gameData.currency);
    }

    [Fact]
    public void LotameSendsAppOpenLoginAndWatchedAdWithTheDeviceId()
    {
        TestGame.Fresh();
        using (var server = new GameServer())
        {
            Scenes.ServeOnlineContent(server, Application.version);
            Preload();
            // The app-open event arrives during preloading; a login and a rewarded video bring the
            // count to three.
            Assert.True(Scenes.StepUntilOnline(() => server.LotameEvents.Length == 1));
            FacebookGameServicesManager.Login();
            MobileAdsManager.instance.ShowRewardedVideo();
            Assert.True(Scenes.StepUntilOnline(() => server.LotameEvents.Length == 3));
            Assert.All(server.LotameEvents, e => Assert.Equal(Application.advertisingIdentifier, e["mid"]));
            // Segments are sorted before comparing, so the check does not depend on the order the
            // events arrive.
            Assert.Equal(new[] { "Android_EA3D_App_Login", "Android_EA3D_App_Open", "Android_EA3D_Watch_Ads" }, server.LotameEvents.Select(e => e["seg"]).OrderBy(s => s));
        }
    }

    [Fact]
    public void AchievementsPanelRegistersEveryAchievementAndFetchesTheIdsBack()
    {
        TestGame.Fresh();
        using (var server = new GameServer())
        {
            Scenes.ServeAchievementPages(server);
            Engine.Build(() => Scenes.AddFacebookAchievementsAPIPanel());
            GUILayout.Click("Submit");
            // Submit registers one achievement per data entry, with titles in the same order as
            // the list.
            Assert.True(Scenes.StepUntilOnline(() => server.GraphAchievements.Length == AchievementManager.achievementDataList.Count));
            Assert.Equal(AchievementManager.achievementDataList.Select(d => d.name), server.GraphAchievements.Select(a => a.title));
            GUILayout.Click("Fetch");
            // Fetch is done once every entry's facebookId equals the id the server holds for its
            // title; with duplicate titles, First would match the earliest one.
            Assert.True(Scenes.StepUntilOnline(() => AchievementManager.achievementDataList.All(d => d.facebookId == server.GraphAchievements.First(a => a.title == d.name).id)));
        }
    }
}
