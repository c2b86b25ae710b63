using System;
using System.Diagnostics;
using System.Threading;
using com.adjust.sdk;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The online parts: the game update scene, the bundle download panel, the advertisement scene, the rewarded ad
/// panel, the pop-up message view and the launch-time services (ads, cloud sync, Facebook, analytics).
/// </summary>
public static partial class Scenes
{
    static partial void RegisterOnlineScenes()
    {
        // Every run points the game's server routes at this machine; the server stand-in answers there when a run starts it.
        GameServerAPI.Host = GameServer.Url;
        GameServerAPI.PopUpMessageHost = GameServer.Url;
        LotameManager.Host = GameServer.Url;
        FacebookAchievementsAPIPanel.GraphHost = GameServer.Url;
        FacebookAchievementsAPIPanel.AchievementHost = GameServer.Url;
        // The comScore SDK library is loaded once per process.
        if (ComScoreNative.Analytics == null) ComScoreNative.Register();

        SceneManager.Register(ProjectConstants.Scenes.GAME_UPDATE, BuildGameUpdate);
        SceneManager.Register(ProjectConstants.Scenes.ADVERTISEMENT, () => Add<AdvertisementSceneController>("AdvertisementScene"));
        Resources.Register("UI/RewardedAdPanel", () => Add<RewardedAdPanelController>("RewardedAdPanel").gameObject);
        Resources.Register("GameEvents/PopUpMessageEvent", () => Add<PopUpMessageEvent>("PopUpMessageEvent").gameObject);
    }

    /// <summary>The services the Preloading scene starts at launch; they outlive scene loads.</summary>
    static void AddLaunchServices()
    {
        Add<PopUpMessageLoader>("PopUpMessageLoader");
        Add<GameDataCloudSyncManager>("GameDataCloudSyncManager");
        Add<FacebookGameServicesManager>("FacebookGameServicesManager");

        AddMobileAdsManager();

        // The Adjust prefab keeps itself across scenes, as the SDK's Adjust component does.
        var adjust = Add<Adjust>("Adjust");
        adjust.gameObject.AddComponent<AdjustInitializer>().AppTokenAndroid = "YOUR_ADJUST_APP_TOKEN";
        adjust.gameObject.AddComponent<AdjustEventTracker>();
        UnityEngine.Object.DontDestroyOnLoad(adjust.gameObject);

        var lotame = Add<LotameManager>("LotameManager");
        lotame.gameObject.AddComponent<LotameBehaviour>();
        Add<FirebaseInitializer>("FirebaseInitializer");
        Add<OneSignalInitializer>("OneSignalInitializer");
        Add<AdWordsInitializer>("AdWordsInitializer");
        // comScore starts once per process: its configuration would refuse the same publisher twice.
        if (!comScoreStarted) Add<ComScoreStartupBehaviour>("ComScoreStartup");
        comScoreStarted = true;
    }

    static bool comScoreStarted;

    /// <summary>The ads manager on ironSource for both ad kinds; the plug-in starts its SDK with the app key of its settings.</summary>
    public static MobileAdsManager AddMobileAdsManager()
    {
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY");
        var ads = Add<MobileAdsManager>("MobileAdsManager");
        ads.interstitialAdsProvider = MobileAdsProvider.IronSource;
        ads.rewardedVideoProvider = MobileAdsProvider.IronSource;
        return ads;
    }

    /// <summary>
    /// The bundle download panel: prompt, downloading (with its progress meter), failed (retry), completed, cancelled.
    /// It is left active and closed, as the scene holds it, so its Awake keeps the instance.
    /// </summary>
    public static AssetBundleDownloadPanelController AddAssetBundleDownloadPanel()
    {
        var panel = Add<AssetBundleDownloadPanelController>("AssetBundleDownloadPanel");
        Transform root = panel.transform;

        panel.downloadPromptPanel = OnlineObject("DownloadPromptPanel", root);
        panel.textPromptMessage = Add<Text>("TextPromptMessage", panel.downloadPromptPanel.transform);
        OnlineButton("ButtonAcceptDownload", panel.downloadPromptPanel.transform, panel.AcceptDownload);
        OnlineButton("ButtonDeclineDownload", panel.downloadPromptPanel.transform, panel.DeclineDownload);

        panel.downloadUnavailablePanel = OnlineObject("DownloadUnavailablePanel", root);
        OnlineButton("ButtonCloseDownloadUnavailable", panel.downloadUnavailablePanel.transform, panel.Close);

        panel.downloadingPanel = OnlineObject("DownloadingPanel", root);
        panel.textCurrentDownloadBundle = Add<Text>("TextCurrentDownloadBundle", panel.downloadingPanel.transform);
        var meter = Add<ProgressMeter>("DownloadProgressMeter", panel.downloadingPanel.transform);
        meter.textProgress = Add<Text>("TextProgress", meter.transform);
        meter.progressMeter = Add<ValueMeter>("Meter", meter.transform);
        meter.progressMeter.slotContainer = meter.progressMeter.transform;
        meter.progressMeter.slotPrefab = Engine.BuildAsset(() =>
        {
            var slot = Add<ValueMeterSlot>("MeterSlot");
            slot.image = slot.gameObject.AddComponent<Image>();
            return slot.gameObject;
        }).GetComponent<ValueMeterSlot>();
        panel.downloadProgressMeter = meter;
        OnlineButton("ButtonCancelDownload", panel.downloadingPanel.transform, panel.CancelDownload);

        panel.downloadFailedPanel = OnlineObject("DownloadFailedPanel", root);
        OnlineButton("ButtonRetryDownload", panel.downloadFailedPanel.transform, panel.RetryDownload);
        OnlineButton("ButtonCancelFailedDownload", panel.downloadFailedPanel.transform, panel.CancelDownload);

        panel.downloadCompletedPanel = OnlineObject("DownloadCompletedPanel", root);
        OnlineButton("ButtonCompleteDownload", panel.downloadCompletedPanel.transform, panel.CompleteDownload);

        panel.downloadCancelledPanel = OnlineObject("DownloadCancelledPanel", root);
        return panel;
    }

    /// <summary>The game update scene: the bundles of the dataset listed with their details, download one or all.</summary>
    static void BuildGameUpdate()
    {
        var panel = Add<GameUpdatePanelController>("GameUpdatePanel");
        panel.assetBundleDownloadPanelController = AddAssetBundleDownloadPanel();
        panel.promptDownloadMessageFormat = "Download {0} ({1})?";
        panel.promptDownloadAllMessageFormat = "Download all updates ({0})?";

        panel.updateLoadingPanel = OnlineObject("UpdateLoadingPanel", panel.transform);
        panel.updateLoadingProcessingPanel = OnlineObject("UpdateLoadingProcessingPanel", panel.updateLoadingPanel.transform);
        panel.updateLoadingFailedPanel = OnlineObject("UpdateLoadingFailedPanel", panel.updateLoadingPanel.transform);
        OnlineButton("ButtonReloadUpdate", panel.updateLoadingFailedPanel.transform, panel.ReloadUpdate);

        var list = Add<GameUpdateItemListController>("GameUpdateItemList", panel.transform);
        list.scroller = list.gameObject.AddComponent<ScrollRect>();
        list.itemContainer = list.transform;
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<GameUpdateListItem>("GameUpdateListItem");
            item.textName = Add<Text>("TextName", item.transform);
            item.textSize = Add<Text>("TextSize", item.transform);
            item.selectionHighlight = Add<Image>("SelectionHighlight", item.transform);
            item.iconDownload = OnlineObject("IconDownload", item.transform);
            item.iconDownloadUnavailable = OnlineObject("IconDownloadUnavailable", item.transform);
            item.iconIncompatible = OnlineObject("IconIncompatible", item.transform);
            item.iconInstalled = OnlineObject("IconInstalled", item.transform);
            item.iconInstalled.SetActive(false);
            item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
            return item.gameObject;
        }).GetComponent<GameUpdateListItem>();
        panel.gameUpdateItemListController = list;

        var details = Add<GameUpdateItemDetailsPanelController>("GameUpdateItemDetailsPanel", panel.transform);
        details.textTitle = Add<Text>("TextTitle", details.transform);
        details.textDescription = Add<Text>("TextDescription", details.transform);
        details.textWhatsNew = Add<Text>("TextWhatsNew", details.transform);
        panel.detailsPanelController = details;

        panel.incompatibleInfoPanel = OnlineObject("IncompatibleInfoPanel", panel.transform);
        panel.buttonDownload = OnlineButton("ButtonDownload", panel.transform, panel.DownloadSelectedUpdate);
        panel.buttonDownloadAll = OnlineButton("ButtonDownloadAll", panel.transform, panel.DownloadAllUpdates);
    }

    /// <summary>
    /// The pop-up message view that level selection holds, with the cron count its reward updates. It is left active and
    /// closed, as the scene holds it, so the PopUpMessageEvent finds it.
    /// </summary>
    public static PopUpMessageViewController AddPopUpMessageView()
    {
        var view = Add<PopUpMessageViewController>("PopUpMessageView");
        view.cronPanelController = Add<PlayerCronPanelController>("PopUpCronPanel", view.transform);
        view.cronPanelController.textCronCount = Add<Text>("TextCronCount", view.cronPanelController.transform);
        view.loadingPanel = OnlineObject("LoadingPanel", view.transform);
        view.contentPanel = OnlineObject("ContentPanel", view.transform);
        view.messageImage = Add<RawImage>("MessageImage", view.contentPanel.transform);
        view.messageImageAspectRatioFitter = view.messageImage.gameObject.AddComponent<AspectRatioFitter>();
        view.button = OnlineButton("ButtonPopUpMessage", view.contentPanel.transform, view.OnButtinClick).gameObject;
        view.textButton = Add<Text>("TextButton", view.button.transform);
        view.toggleDisableMessage = Add<Toggle>("ToggleDisableMessage", view.contentPanel.transform);
        return view;
    }

    /// <summary>A 1x1 PNG image.</summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    /// <summary>
    /// What the server stand-in serves at the routes GameServerAPI names: the bundle dataset of version
    /// <paramref name="datasetVersion"/> (the ELLATEC mission's and the worlds' bundles), one reward pop-up message and the poster ad of level 1, with their images.
    /// The bundle file itself is served by ServeBundle.
    /// </summary>
    public static void ServeOnlineContent(GameServer server, string datasetVersion)
    {
        server.Put(Route(GameServerAPI.GameBundleDatasetUrl), "{\"version\":\"" + datasetVersion + "\",\"bundleInfoList\":[{\"id\":1,\"name\":\"missionellatec2018\","
            + "\"version\":2,\"min_app_version\":\"1.0\",\"title\":\"Mission ELLATEC 2018\",\"description\":\"A special mission.\",\"whats_new\":\"New enemies.\",\"size\":2048}"
            + WorldBundlesJson() + "]}");
        server.Put(Route(GameServerAPI.GetPopUpMessageInfoUrl()), "[{\"name\":\"welcome\",\"type\":\"reward\",\"image_url\":\"" + GameServer.Url + "/images/welcome.png\","
            + "\"btn\":\"close\",\"btn_text\":\"Claim 100 CR\",\"value\":\"100\"}]");
        server.Put("/images/welcome.png", Png);
        server.Put(Route(GameServerAPI.GetPosterAdInfoListUrl()), "[{\"level\":1,\"image_path\":\"" + GameServer.Url + "/images/poster.png\"}]");
        server.Put("/images/poster.png", Png);
    }

    /// <summary>Serves the files of the dataset's bundles (ELLATEC, id 1, and the worlds'), in the engine stand-in's bundle format.</summary>
    public static void ServeBundle(GameServer server)
    {
        server.Put(Route(GameServerAPI.GetAssetBunldeDownloadUrl(1)), BundleFile("missionellatec2018", 2048));
        ServeWorldBundles(server);
    }

    static string Route(string url)
    {
        return new Uri(url).AbsolutePath;
    }

    /// <summary>
    /// Steps frames until <paramref name="done"/> holds, waiting for the network between them; false when it does not
    /// hold within <paramref name="seconds"/> of real time.
    /// </summary>
    public static bool StepUntilOnline(Func<bool> done, float seconds = 10f)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Engine.Step(1f / 30f);
            Thread.Sleep(1);
        }
        return true;
    }

    static GameObject OnlineObject(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static Button OnlineButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }
}
