/*
 * Hooks the game's progress systems into scene building. Registration adds the Achievements scene,
 * one Resources entry per AchievementId value, and the mission, daily reward and reward panel
 * prefabs. It also subscribes a sceneLoaded handler that adds the achievement and mission managers
 * to Preloading and the cron, mission and daily reward panels to LevelSelection. The panels
 * receive their list item prefabs here, and their buttons are wired to the panel methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The progress parts of the scenes: the persistent achievement and mission managers (with the
/// achievement banner) that come with the Preloading scene, the mission and daily reward panels of
/// LevelSelection, the Achievements scene, and the prefabs these load from Resources.
/// </summary>
public static partial class Scenes
{
    // The gadget each mastery tracker's prefab names.
    static readonly Dictionary<string, GadgetId> MasteredGadgets = new Dictionary<string, GadgetId>
    {
        { "MasterAeroBoots", GadgetId.DashBoots }, { "MasterAeroBootsII", GadgetId.DashBootsTypeII },
        { "MasterIRIS", GadgetId.IRIS }, { "MasterYoyoBounce", GadgetId.BounceBall },
        { "MasterYoyoShield", GadgetId.YoyoShield }, { "MasterPawSprint", GadgetId.DashPaws },
        { "MasterCamofur", GadgetId.InvisibleFur }, { "MasterArmorCharge", GadgetId.DashGear },
        { "MasterPlasmaShield", GadgetId.ForceBarrier }, { "MasterFireBomb", GadgetId.FireBomb },
        { "MasterLightningBall", GadgetId.LightningBall }, { "MasterDashSuit", GadgetId.DashSuit },
        { "MasterCamouflageSuit", GadgetId.CamouflageSuit },
    };

    static partial void RegisterProgressScenes()
    {
        SceneManager.Register("Achievements", BuildAchievements);
        // Removing the handler before adding it keeps a repeated registration from subscribing it
        // twice, which would build the managers or panels twice on one load.
        SceneManager.sceneLoaded -= AddProgressParts;
        SceneManager.sceneLoaded += AddProgressParts;

        foreach (AchievementId id in Enum.GetValues(typeof(AchievementId)))
        {
            // The foreach variable is fresh on each iteration, so every lambda builds the tracker
            // for its own id, not the last one.
            Resources.Register("Achievement/AchievementObjects/Achievement_" + id, () => BuildAchievementObject(id));
        }
        Resources.Register("Mission/MissionObjects/Mission_DestroyEnemy", () => new GameObject("Mission_DestroyEnemy", typeof(Mission_DestroyEnemy)));
        Resources.Register("Mission/MissionObjects/Mission_CompleteLevelInTime", () => new GameObject("Mission_CompleteLevelInTime", typeof(Mission_CompleteLevelInTime)));
        Resources.Register("GameEvents/DailyRewardEvent", () => new GameObject("DailyRewardEvent", typeof(DailyRewardEvent)));
        Resources.Register("UI/RewardPanel", BuildRewardPanel);
    }

    /// <summary>
    /// Only scenes named Preloading or LevelSelection get extra parts; every other scene load
    /// passes through unchanged.
    /// </summary>
    static void AddProgressParts(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Preloading") Engine.Build(BuildProgressManagers);
        if (scene.name == "LevelSelection") Engine.Build(BuildLevelSelectionProgress);
    }

    /// <summary>Achievement trackers are named Achievement_ + id; the tracker class goes by the id's group.</summary>
    static GameObject BuildAchievementObject(AchievementId id)
    {
        string name = id.ToString();
        // A name starting with Master is its own group. Any other name takes the text before its
        // first underscore, so a name like CompleteLevels_10 gives CompleteLevels. A name with no
        // underscore that is not a Master name makes Substring throw, because IndexOf returns -1.
        string group = name.StartsWith("Master") ? name : name.Substring(0, name.IndexOf('_'));
        // Three groups map to class names that differ from the group; every other group is used as
        // the class suffix as is. For example, CompleteLevels becomes Achievement_CompleteLevel
        // and Upgrade becomes Achievement_FirstUpgrade.
        string typeName = group == "CompleteLevels" ? "CompleteLevel" : group == "Upgrade" ? "FirstUpgrade" : group == "UpgradesCompleted" ? "CompleteUpgrades" : group;
        var go = new GameObject("Achievement_" + name);
        // The class is looked up by name in the assembly that holds AchievementObject, so each
        // group must match a class there.
        Component tracker = go.AddComponent(typeof(AchievementObject).Assembly.GetType("Achievement_" + typeName));
        // Gadget trackers look up the full id name in MasteredGadgets; a name missing from that
        // table throws KeyNotFoundException.
        if (tracker is Achievement_Gadget gadget) gadget.gadgetId = MasteredGadgets[name];
        // The character is the rest of the name after the group and its underscore, so
        // UpgradesCompleted_Mika parses to CharacterId.Mika. Enum.Parse throws if that rest is not
        // a CharacterId name.
        if (tracker is Achievement_CompleteUpgrades upgrades) upgrades.playerId = (CharacterId)Enum.Parse(typeof(CharacterId), name.Substring(group.Length + 1));
        return go;
    }

    static void BuildProgressManagers()
    {
        var achievements = Add<AchievementManager>("AchievementManager");
        // Trackers and mission objects are kept under a container child of their manager.
        // SetParent with false keeps the container's local transform at its defaults.
        achievements.achivementObjectContainer = new GameObject("AchievementObjects").transform;
        achievements.achivementObjectContainer.SetParent(achievements.transform, false);
        var ui = Add<AchievementUIManager>("AchievementUI", achievements.transform);
        ui.achievementBannerController = Add<AchievementBannerController>("AchievementBanner", ui.transform);
        ui.achievementBannerController.textName = Add<Text>("Name", ui.achievementBannerController.transform);
        ui.achievementBannerController.textDescription = Add<Text>("Description", ui.achievementBannerController.transform);
        ui.achievementBannerController.imageIcon = Add<Image>("Icon", ui.achievementBannerController.transform);
        // The banner starts hidden.
        ui.achievementBannerController.gameObject.SetActive(false);

        var missions = Add<MissionManager>("MissionManager");
        missions.missionObjectContainer = new GameObject("MissionObjects").transform;
        missions.missionObjectContainer.SetParent(missions.transform, false);
        // This flag is set so the manager reports newly added missions.
        missions.shouldNotifyNewMission = true;
    }

    static void BuildLevelSelectionProgress()
    {
        var cron = Add<PlayerCronPanelController>("PlayerCronPanel");
        cron.textCronCount = Add<Text>("CronCount", cron.transform);

        var missionUI = Add<MissionUIManager>("MissionUI");
        // The mission panel starts inactive and is opened only through this button.
        Add<Button>("MissionButton", missionUI.transform).onClick.AddListener(missionUI.ShowMissionPanel);
        var missionPanel = Add<MissionPanelController>("MissionPanel", missionUI.transform);
        missionUI.missionPanelController = missionPanel;
        // The list item is built as a separate asset, and the panel keeps only its MissionListItem
        // component as the prefab to copy per mission.
        missionPanel.missionListItemPrefab = Engine.BuildAsset(BuildMissionListItem).GetComponent<MissionListItem>();
        missionPanel.missionListItemContainer = new GameObject("Missions").transform;
        missionPanel.missionListItemContainer.SetParent(missionPanel.transform, false);
        missionPanel.buttonNextMission = Add<Button>("NextMissionButton", missionPanel.transform);
        missionPanel.buttonNextMission.onClick.AddListener(missionPanel.PromptFillNewMission);
        missionPanel.textNextMissionCountdown = Add<Text>("NextMissionCountdown", missionPanel.transform);
        // These prompts are the texts shown before a rewarded video, for replacing a mission and
        // for adding one early.
        missionPanel.messagePromptReplaceMission = "Watch a video to replace this mission?";
        missionPanel.messagePromptAddNewMission = "Watch a video to get a new mission now?";
        Add<Button>("MissionCloseButton", missionPanel.transform).onClick.AddListener(missionPanel.Close);
        missionPanel.gameObject.SetActive(false);

        var missionIcon = Add<IconNotificationMission>("MissionNotificationIcon", missionUI.transform);
        missionIcon.icon = new GameObject("Icon");
        missionIcon.icon.transform.SetParent(missionIcon.transform, false);

        var daily = Add<DailyRewardPanelController>("DailyRewardPanel");
        // The daily reward panel is given the same cron panel instance, so it can reach the cron
        // count display built above.
        daily.cronPanelController = cron;
        daily.rewardListItemPrefab = Engine.BuildAsset(BuildDailyRewardListItem).GetComponent<DailyRewardListItem>();
        daily.rewardListItemContainer = new GameObject("Days").transform;
        daily.rewardListItemContainer.SetParent(daily.transform, false);
        daily.messagePromptDoubleReward = "Watch a video to double today's reward?";

        // The daily reward is played by level selection's InitialGameEventsController (ScenesStartEvents.cs).
        Add<GameEventManager>("GameEventManager");

        // The Achievements scene registered above is reached from level selection only through
        // this button.
        Add<Button>("AchievementsButton").onClick.AddListener(() => GameSceneManager.GoToScene("Achievements"));
    }

    static GameObject BuildMissionListItem()
    {
        var item = Add<MissionListItem>("MissionListItem");
        // The item's parts are split into a NotAvailable part and a Ready part, and the title,
        // texts, progress and buttons all sit under Ready.
        item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
        item.background = item.gameObject.AddComponent<Image>();
        item.contentNotAvailable = new GameObject("NotAvailable");
        item.contentNotAvailable.transform.SetParent(item.transform, false);
        item.contentReady = new GameObject("Ready");
        Transform ready = item.contentReady.transform;
        ready.SetParent(item.transform, false);
        item.labelCompleted = new GameObject("Completed");
        item.labelCompleted.transform.SetParent(ready, false);
        item.textTitle = Add<Text>("Title", ready);
        item.textDescription = Add<Text>("Description", ready);
        item.textRank = Add<Text>("Rank", ready);
        item.imageIcon = Add<Image>("Icon", ready);
        item.progressPanel = new GameObject("Progress");
        item.progressPanel.transform.SetParent(ready, false);
        item.textProgress = Add<Text>("ProgressText", item.progressPanel.transform);
        item.imageProgress = Add<Image>("ProgressBar", item.progressPanel.transform);
        item.buttonClaim = Add<Button>("MissionClaimButton", ready);
        // The claim and replace buttons are bound by method name on the item rather than by
        // delegate, so these strings must match method names on MissionListItem.
        item.buttonClaim.onClick.AddPersistentListener(item, "ClaimReward");
        item.buttonReplace = Add<Button>("MissionReplaceButton", ready);
        item.buttonReplace.onClick.AddPersistentListener(item, "ReplaceMission");
        item.glow = Add<Image>("Glow", item.transform);
        // The glow starts hidden.
        item.glow.gameObject.SetActive(false);
        return item.gameObject;
    }

    static GameObject BuildDailyRewardListItem()
    {
        // A daily reward row holds reward and day texts, plus collected and highlight objects that
        // are separate children.
        var item = Add<DailyRewardListItem>("DailyRewardListItem");
        item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
        item.textReward = Add<Text>("Reward", item.transform);
        item.textDay = Add<Text>("Day", item.transform);
        item.iconCollected = new GameObject("Collected");
        item.iconCollected.transform.SetParent(item.transform, false);
        item.selectionHighlight = new GameObject("Highlight");
        item.selectionHighlight.transform.SetParent(item.transform, false);
        return item.gameObject;
    }

    static GameObject BuildRewardPanel()
    {
        // The reward panel is its own root, and its Close is bound by name like the list item
        // buttons.
        var panel = Add<RewardPanelController>("RewardPanel");
        panel.textReward = Add<Text>("Reward", panel.transform);
        panel.panel = panel.transform;
        Add<Button>("RewardOkButton", panel.transform).onClick.AddPersistentListener(panel, "Close");
        return panel.gameObject;
    }

    static void BuildAchievements()
    {
        var panel = Add<AchievementPanelController>("AchievementPanel");
        // Login is skipped for this panel.
        panel.facebookLoginPanelController = Add<FacebookLoginPanelController>("FacebookLoginPanel", panel.transform);
        panel.facebookLoginPanelController.skipLogin = true;
        panel.loadingViewController = Add<LoadingViewController>("LoadingView", panel.transform);

        // Item rows go into a Content child of the scroller, and the row prefab is built once as
        // an asset.
        var list = Add<AchievementItemListController>("AchievementList", panel.transform);
        list.scroller = Add<ScrollRect>("Scroller", list.transform);
        list.itemContainer = new GameObject("Content").transform;
        list.itemContainer.SetParent(list.scroller.transform, false);
        list.listItemPrefab = Engine.BuildAsset(BuildAchievementListItem).GetComponent<AchievementListItem>();
        panel.achievementItemListController = list;

        // The details panel is a sibling of the list under the achievement panel. Its claim button
        // calls ClaimReward directly.
        var details = Add<AchievementDetailsPanelController>("AchievementDetailsPanel", panel.transform);
        details.textName = Add<Text>("Name", details.transform);
        details.textDescription = Add<Text>("Description", details.transform);
        details.textReward = Add<Text>("Reward", details.transform);
        details.imageIcon = Add<Image>("Icon", details.transform);
        details.buttonClaim = Add<Button>("AchievementClaimButton", details.transform);
        details.buttonClaim.onClick.AddListener(details.ClaimReward);
        panel.achievementDetailsPanelController = details;

        // Back returns to whichever scene was open before, not to a fixed scene.
        Add<Button>("BackButton", panel.transform).onClick.AddListener(GameSceneManager.GoToPreviousScene);
    }

    static GameObject BuildAchievementListItem()
    {
        // Each achievement row has Normal and Hidden content roots. Name, description, progress
        // and the completed and claimed icons all sit under Normal.
        var item = Add<AchievementListItem>("AchievementListItem");
        item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
        item.selectionHighlight = Add<Image>("Highlight", item.transform);
        item.normalContent = new GameObject("Normal");
        item.normalContent.transform.SetParent(item.transform, false);
        item.hiddenContent = new GameObject("Hidden");
        item.hiddenContent.transform.SetParent(item.transform, false);
        item.textName = Add<Text>("Name", item.normalContent.transform);
        item.textDescription = Add<Text>("Description", item.normalContent.transform);
        item.textProgress = Add<Text>("Progress", item.normalContent.transform);
        item.iconCompleted = new GameObject("Completed");
        item.iconCompleted.transform.SetParent(item.normalContent.transform, false);
        item.iconClaimed = new GameObject("Claimed");
        item.iconClaimed.transform.SetParent(item.normalContent.transform, false);
        return item.gameObject;
    }
}
