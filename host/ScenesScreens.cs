using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screens that the game's own code opens: the rate-app panel (the prefab UI/RateAppPanel), each world's ending in the
/// scene of the world's last level, and the ELLATEC mission's enemy waves with their wave counter.
/// </summary>
public static partial class Scenes
{
    static void RegisterScreens()
    {
        Resources.Register(ProjectConstants.Resources.RATE_APP_PANEL, BuildRateAppPanel);
    }

    /// <summary>The rate-app panel: five star toggles (a tap on a star sets the rating), the rate button and the close button.</summary>
    static GameObject BuildRateAppPanel()
    {
        var panel = Add<RateAppPanelController>("RateAppPanel");
        panel.messageRequestFeedback = "Would you like to send us your feedback?";
        panel.feedbackEmailRecipient = "feedback@example.com";
        panel.feedbackEmailSubject = "Mission Merdeka feedback";
        panel.feedbackEmailBody = "Tell us what you think of the game.";
        panel.stars = new Toggle[5];
        for (int i = 0; i < panel.stars.Length; i++)
        {
            panel.stars[i] = Add<Toggle>("RateAppStar" + (i + 1), panel.transform);
            panel.stars[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(panel, "OnStarToggleClick", panel.stars[i]);
        }
        Add<Button>("RateAppRate", panel.transform).onClick.AddPersistentListener(panel, "Rate");
        Add<Button>("RateAppClose", panel.transform).onClick.AddPersistentListener(panel, "Skip");
        panel.gameObject.SetActive(false);
        return panel.gameObject;
    }

    /// <summary>
    /// The last level of each world ends in the world's ending, which the goal starts instead of winning at once: world 1's
    /// EndingEvent, worlds 2 and 3's events with their completion rewards, each with its ending view (the thanks panel, then
    /// the splash image, whose button quits to level selection).
    /// </summary>
    static void BuildWorldEnding(int level)
    {
        int world = LevelInfoManager.GetWorldLevel(level).world;
        if (level != LevelInfoManager.GetWorldLevelInfo(world).lastLevel) return;
        var ui = Object.FindObjectOfType<GameUIManager>();
        var view = LevelView<EndingViewController>("EndingView", ui.transform);
        view.thanksPanel = EndingPanel("ThanksPanel", view.transform);
        view.splashImagePanel = EndingPanel("SplashImagePanel", view.transform);
        Add<Image>("SplashImage", view.splashImagePanel.transform);
        LevelButton("EndingQuit", view.splashImagePanel.transform, () => GameManager.instance.Quit());

        GameEventObject ending;
        if (world == 1)
        {
            var endingEvent = Add<EndingEvent>("Event_Ending");
            endingEvent.endingViewController = view;
            endingEvent.endingMusic = AudioClip.Create("Ending", 44100, 1, 44100, false);
            ending = endingEvent;
        }
        else if (world == 2)
        {
            var world2 = Add<Event_World_2_Level_25_Ending>("Event_World_2_Level_25_Ending");
            world2.endingViewController = view;
            world2.completionReward = new Reward(RewardType.Equipment, "Ali_AgentPatriot", 1);
            ending = world2;
        }
        else
        {
            var world3 = Add<Event_World_3_Level_25_Ending>("Event_World_3_Level_25_Ending");
            world3.endingViewController = view;
            world3.completionReward = new Reward(RewardType.Equipment, "Ali_HariRaya_A", 1);
            ending = world3;
        }
        var goal = Object.FindObjectOfType<LevelGoalTrigger>();
        goal.winGameOnTriggerEnter = false;
        goal.gameObject.AddComponent<GameEventTrigger>().eventObject = ending;
    }

    static CanvasGroup EndingPanel(string name, Transform parent)
    {
        var panel = Add<CanvasGroup>(name, parent);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>
    /// ELLATEC's enemy waves: three waves of a code soldier each, sent by the wave scheduler while the mission runs, and the
    /// wave counter on the HUD over them.
    /// </summary>
    static void BuildEnemyWaves(GameUIManager ui, Transform level)
    {
        var spawner = Add<EnemyWavesSpawner>("EnemyWavesSpawner", level);
        spawner.waves = new EnemyWave[3];
        for (int w = 0; w < spawner.waves.Length; w++)
        {
            var wave = Add<EnemyActivationWave>("EnemyWave" + (w + 1), spawner.transform);
            EnemyCodeSoldier_Baton soldier = BuildCodeSoldier("WaveSoldier" + (w + 1), new Vector3(-8f + 8f * w, 0f, 32f));
            soldier.transform.SetParent(wave.transform, true);
            wave.enemies = new Enemy[] { soldier };
            spawner.waves[w] = wave;
        }
        var scheduler = spawner.gameObject.AddComponent<EnemyWaveSpawnerScheduler>();
        scheduler.enemyWavesSpawner = spawner;
        scheduler.waveSpawnTimeList = new[] { 1f, 3f, 3f };

        var counter = Add<MissionELLATEC2018.EnemyWaveInfoPanelController>("EnemyWaveInfoPanel", ui.hudCanvasGroup.transform);
        Serialized(counter, "enemyWavesSpawner", spawner);
        Serialized(counter, "textEnemyWaveInfo", Add<Text>("TextEnemyWaveInfo", counter.transform));
    }
}
