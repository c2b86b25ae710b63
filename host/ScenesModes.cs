using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game modes: the mode picker with the arena and ranked mission menus (added to level selection), the
/// friends' ranking, the arena, the ranked mission levels and the special event missions.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterModeScenes()
    {
        SceneManager.sceneLoaded -= OnModeSceneLoaded;
        SceneManager.sceneLoaded += OnModeSceneLoaded;
        SceneManager.Register(ProjectConstants.Scenes.RANKING, BuildRanking);
    }

    // Level selection is built by its own builder; the mode picker and the mode menus are added to it here.
    static void OnModeSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "LevelSelection") Engine.Build(BuildGameModes);
    }

    static PlayerCronPanelController AddCronPanel(string name, Transform parent)
    {
        var panel = LevelView<PlayerCronPanelController>(name, parent);
        panel.textCronCount = Add<Text>("CronCount", panel.transform);
        return panel;
    }

    static GameObject ModeChild(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // The mode picker of level selection gets the arena and ranked mission menus and the special mode buttons.
    static void BuildGameModes()
    {
        if (UnityEngine.Object.FindObjectOfType<GameModeThemeManager>() == null)
            Add<GameModeThemeManager>("GameModeThemeManager").themes = new[] { new GameModeTheme { id = GameModeThemeId.Default } };
        var modes = UnityEngine.Object.FindObjectOfType<GameModesPanelController>();
        if (modes == null)
        {
            modes = Add<GameModesPanelController>("GameModesPanel");
            modes.cronPanelController = AddCronPanel("CronPanel", modes.transform);
            modes.gameModeViews = new GameModeViewController[] { UnityEngine.Object.FindObjectOfType<LevelSelectionPanelController>() };
        }
        var arena = BuildArenaModePanel(null);
        var ranked = BuildRankedMissionPanel(null);
        var views = new System.Collections.Generic.List<GameModeViewController>(modes.gameModeViews) { arena, ranked };
        modes.gameModeViews = views.ToArray();

        AddModeButton<GameModeData_ArenaMode>("ArenaModeButton", modes.transform, GameMode.ArenaMode);
        AddModeButton<GameModeData_RankedMissionMode>("RankedMissionModeButton", modes.transform, GameMode.RankMissionMode);
        AddModeButton<GameModeData_HariRayaSpecial>("MissionRaya2018Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_RAYA2018;
        AddModeButton<GameModeData_HariRayaSpecial>("MissionRaya2019Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_RAYA2019;
        AddModeButton<GameModeData_MissionMerdeka>("MissionMerdekaButton", modes.transform, GameMode.Custom);
        AddModeButton<GameModeData_MissionMerdeka>("MissionMerdeka2018Button", modes.transform, GameMode.Custom).sceneName = "MissionMerdeka2018";
        AddModeButton<GameModeData_MissionMerdeka>("MissionELLATEC2018Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_ELLATEC2018;
        LevelButton("RankingButton", modes.transform, () => GameSceneManager.GoToScene(ProjectConstants.Scenes.RANKING));
    }

    static T AddModeButton<T>(string name, Transform parent, GameMode gameMode) where T : GameModeData
    {
        var data = ScriptableObject.CreateInstance<T>();
        data.gameMode = gameMode;
        var button = Add<GameModeButton>(name, parent);
        button.gameModeData = data;
        button.labelLock = ModeChild("LabelLock", button.transform);
        button.onClick.AddListener(button.OnClick);
        return data;
    }

    static ArenaModePanelController BuildArenaModePanel(Transform parent)
    {
        var panel = LevelView<ArenaModePanelController>("ArenaModePanel", parent);
        panel.gameMode = GameMode.ArenaMode;
        Transform t = panel.transform;

        var menu = Add<ArenaMenuPanelController>("ArenaMenuPanel", t);
        var info = LevelView<ArenaInfoPanelController>("ArenaInfoPanel", menu.transform);
        info.textClearedRound = Add<Text>("ClearedRound", info.transform);
        info.textTimeUsed = Add<Text>("TimeUsed", info.transform);
        info.textScore = Add<Text>("Score", info.transform);
        info.textLevel = Add<Text>("Level", info.transform);
        info.expBar = Add<Image>("ExpBar", info.transform);
        var ranking = LevelView<ArenaRankingPanelController>("ArenaRankingPanel", menu.transform);
        ranking.facebookLoginPanelController = BuildFacebookLoginPanel(ranking.transform);
        ranking.loadingViewController = LevelView<LoadingViewController>("LoadingView", ranking.transform);
        ranking.rankingItemListController = BuildRankingItemList(ranking.transform);
        menu.arenaInfoPanelController = info;
        menu.arenaRankingPanelController = ranking;
        menu.viewControllers = new UIViewController[] { info, ranking };
        menu.initialSelectedToggle = AddMenuToggle("InfoToggle", menu, info);
        AddMenuToggle("RankingToggle", menu, ranking);

        var selection = Add<ArenaSelectionPanelController>("ArenaSelectionPanel", t);
        selection.textArenaName = Add<Text>("ArenaName", selection.transform);
        selection.imageArenaPreview = Add<Image>("ArenaPreview", selection.transform);

        var characters = Add<ArenaCharacterSelectionPanelController>("ArenaCharacterSelectionPanel", t);
        characters.imageSelection = Add<Image>("Selection", characters.transform);
        characters.buttonPrevious = LevelButton("PreviousCharacterButton", characters.transform, characters.SelectPreviousCharacter);
        characters.buttonNext = LevelButton("NextCharacterButton", characters.transform, characters.SelectNextCharacter);

        var entrance = LevelView<ArenaEntranceDialogController>("ArenaEntranceDialog", t);
        entrance.playerCronPanelController = AddCronPanel("CronPanel", entrance.transform);
        entrance.textEntranceFee = Add<Text>("EntranceFee", entrance.transform);
        entrance.buttonStart = LevelButton("ArenaStartButton", entrance.transform, entrance.EnterArena);
        LevelButton("ArenaEntranceCloseButton", entrance.transform, entrance.Close);

        panel.arenaMenuPanelController = menu;
        panel.arenaSelectionPanelController = selection;
        panel.arenaCharacterSelectionPanelController = characters;
        panel.arenaEntranceDialogController = entrance;
        LevelButton("ArenaEnterButton", t, panel.PromptEnterArena);
        LevelButton("ArenaBackButton", t, panel.Back);
        return panel;
    }

    static Toggle AddMenuToggle(string name, ArenaMenuPanelController menu, UIViewController target)
    {
        var toggle = Add<Toggle>(name, menu.transform);
        toggle.gameObject.AddComponent<ArenaMenuToggleTag>().targetViewController = target;
        toggle.onValueChanged.AddListener(on => menu.OnMenuToggle(toggle));
        return toggle;
    }

    static RankedMissionPanelController BuildRankedMissionPanel(Transform parent)
    {
        var panel = LevelView<RankedMissionPanelController>("RankedMissionPanel", parent);
        panel.gameMode = GameMode.RankMissionMode;
        Transform t = panel.transform;

        var characters = Add<RankedMissionCharacterSelectionPanelController>("RankedMissionCharacterPanel", t);
        characters.characterIcons = new[] { Add<Image>("Character1", characters.transform), Add<Image>("Character2", characters.transform), Add<Image>("Character3", characters.transform) };

        var list = Add<RankedMissionListController>("RankedMissionList", t);
        list.listItemContainer = list.transform;
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<RankedMissionListItem>("RankedMissionListItem");
            Transform i = item.transform;
            item.contentReady = ModeChild("ContentReady", i);
            item.contentNotAvailable = ModeChild("ContentNotAvailable", i);
            item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
            item.selectionIndicator = ModeChild("SelectionIndicator", i);
            item.completedIndicator = ModeChild("CompletedIndicator", i);
            item.iconDownload = ModeChild("IconDownload", i);
            item.missionTitleText = Add<Text>("MissionTitle", item.contentReady.transform);
            item.missionDetailsText = Add<Text>("MissionDetails", item.contentReady.transform);
            item.clearRequirementText = Add<Text>("ClearRequirement", item.contentReady.transform);
            item.progressPanel = ModeChild("ProgressPanel", item.contentReady.transform);
            item.currentProgressText = Add<Text>("CurrentProgress", item.progressPanel.transform);
            item.background = Add<Image>("Background", i);
            return item.gameObject;
        }).GetComponent<RankedMissionListItem>();

        var rewards = Add<RankedMissionRewardPanelController>("RankedMissionRewardPanel", t);
        rewards.textRewards = Add<Text>("Rewards", rewards.transform);

        var ranking = Add<RankedMissionRankingController>("RankedMissionRanking", t);
        ranking.previousButton = LevelButton("PreviousRankButton", ranking.transform, ranking.SelectPreviousRank);
        ranking.nextButton = LevelButton("NextRankButton", ranking.transform, ranking.SelectNextRank);
        ranking.rankLabelText = Add<Text>("RankLabel", ranking.transform);

        panel.rankedMissionCharacterSelectionPanelController = characters;
        panel.rankedMissionListController = list;
        panel.rankedMissionRewardPanelController = rewards;
        panel.rankedMissionRankingController = ranking;
        panel.goButton = LevelButton("RankedMissionGoButton", t, panel.StartLevel);
        LevelButton("RankedMissionBackButton", t, panel.Back);
        return panel;
    }

    static FacebookLoginPanelController BuildFacebookLoginPanel(Transform parent)
    {
        var login = Add<FacebookLoginPanelController>("FacebookLoginPanel", parent);
        login.viewAnimator = login.gameObject.AddComponent<Animator>();
        LevelButton("FacebookLoginButton", login.transform, login.Login);
        LevelButton("FacebookSkipButton", login.transform, login.Close);
        return login;
    }

    static RankingItemListController BuildRankingItemList(Transform parent)
    {
        var list = Add<RankingItemListController>("RankingItemList", parent);
        list.scroller = Add<ScrollRect>("Scroller", list.transform);
        list.itemContainer = list.scroller.transform;
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<RankingListItem>("RankingListItem");
            Transform i = item.transform;
            item.textName = Add<Text>("Name", i);
            item.textScore = Add<Text>("Score", i);
            item.textRank = Add<Text>("Rank", i);
            item.imagePicture = Add<RawImage>("Picture", i);
            item.topRankGradient = Add<Image>("TopRankGradient", i);
            item.currentUserScoreOutline = Add<Image>("CurrentUserScoreOutline", i);
            item.selectionHighlight = Add<Image>("SelectionHighlight", i);
            item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
            return item.gameObject;
        }).GetComponent<RankingListItem>();
        return list;
    }

    static void BuildRanking()
    {
        var panel = Add<RankingPanelController>("RankingPanel");
        Transform t = panel.transform;
        panel.facebookLoginPanelController = BuildFacebookLoginPanel(t);
        panel.loadingViewController = LevelView<LoadingViewController>("LoadingView", t);
        panel.rankingItemListController = BuildRankingItemList(t);
        var details = LevelView<RankingDetailsPanelController>("RankingDetailsPanel", t);
        details.textName = Add<Text>("Name", details.transform);
        details.textScore = Add<Text>("Score", details.transform);
        details.textRank = Add<Text>("Rank", details.transform);
        details.buttonShare = LevelButton("ShareButton", details.transform, details.Share);
        panel.rankingDetailsPanelController = details;
        LevelButton("RankingMyScoreButton", t, panel.SelectCurrentUserScore);
        LevelButton("RankingBackButton", t, () => GameSceneManager.GoToScene("LevelSelection"));
    }
}
