/*
 * Plays progress steps from level selection: the daily reward is claimed, level 4 is played twice
 * and level 5 once, a completed mission and an achievement are claimed, and the saved progress is
 * printed. RunProgressJobs calls the helpers in order; apart from a level continued into the next,
 * each helper ends back in level selection so the following step can find its buttons. Engine.Run
 * pauses let panels open or close between taps, and currency is read before and after each claim
 * so the printed line shows the change.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The progress jobs from level selection: the current missions, levels played until a mission and an achievement
/// are completed, their rewards claimed, and the daily reward given once.
/// </summary>
public static partial class Program
{
    static partial void RunProgressJobs()
    {
        // Every step below presses level selection's buttons, so the whole job is skipped in any
        // other scene.
        if (Scenes.current != "LevelSelection") return;
        AchievementBannerController banner = UnityEngine.Object.FindObjectOfType<AchievementUIManager>().achievementBannerController;
        // The handler stays subscribed for the rest of the run, so every banner shown by later
        // levels and claims is printed.
        banner.ViewReadyEvent += () => Console.WriteLine("Achievement banner: " + banner.textName.text + " - " + banner.textDescription.text);

        // The day's reward, offered by level selection's DailyRewardEvent once a level is completed.
        ClaimDailyReward();

        // Level 4 cleared, then the mission list: the speed run of level 4 joins the initial mission.
        PlayLevelFromSelection(4, false);
        PrintMissions();

        // Level 4 again within its time limit completes the speed run; level 5 completes the fifth level.
        PlayLevelFromSelection(4, true);
        // PlayLevelFromSelection(4, true) ended in level 5's scene, so this plays level 5 to its
        // result.
        PlayToGoal(2);
        ShowResult();
        Scenes.Tap("ResultQuit");
        // If level selection never loads, the claims and the save printout are skipped.
        if (!Scenes.RunUntil("LevelSelection")) return;
        Engine.Run(0.5f);
        // The reward was already claimed at the start, so this shows whether completing more
        // levels offers it a second time.
        Console.WriteLine("Daily reward offered again today: " + (UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>().viewState != ViewState.Closed));

        ClaimCompletedMission();
        ClaimAchievementReward(AchievementId.CompleteLevels_Easy);

        GameData saved = SavedGame();
        Console.WriteLine("Saved: claimed achievements " + string.Join(", ", saved.ClaimedAchievements) + "; missions "
            + string.Join(", ", saved.MissionRecords.Select(r => r.id + " " + r.progress + (r.isCompleted ? " completed" : ""))) + "; cron " + (int)saved.currency
            + "; next daily reward " + saved.nextDailyRewardDay.ToString("yyyy-MM-dd") + "; notifications scheduled: "
            + string.Join(", ", Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Select(n => n.Title)));
        // Runs last, after the saved state above has been printed.
        RunHoverSuitJob();
    }

    /// <summary>Plays <paramref name="level"/> from level selection to its result; to level selection unless <paramref name="thenNext"/>.</summary>
    static void PlayLevelFromSelection(int level, bool thenNext)
    {
        Scenes.Press("World1");
        Engine.Run(0.5f);
        Scenes.Tap(LevelItem(level));
        Engine.Run(0.5f);
        // The StartLevel button is pressed only when the level item opened it.
        if (GameObject.Find("StartLevel") != null) Scenes.Press("StartLevel");
        // If the level scene does not load, nothing is played and the caller carries on from where
        // the game stands.
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(level))) return;
        PlayToGoal(2);
        ShowResult();
        Scenes.Tap(thenNext ? "ResultContinue" : "ResultQuit");
        // With thenNext the next level's scene is awaited, e.g. level 4 continues into level 5's
        // scene.
        Scenes.RunUntil(thenNext ? LevelInfoManager.GetLevelSceneName(level + 1) : "LevelSelection");
        Engine.Run(0.5f);
    }

    static void ClaimDailyReward()
    {
        var panel = UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>();
        // A closed panel may still be opening, so one half-second wait comes before deciding that
        // nothing is offered.
        if (panel.viewState == ViewState.Closed) Engine.Run(0.5f);
        Console.WriteLine("Daily reward offered: " + (panel.viewState != ViewState.Closed));
        if (panel.viewState == ViewState.Closed) return;
        var days = panel.GetComponentsInChildren<DailyRewardListItem>();
        Console.WriteLine("Daily rewards: " + string.Join(", ", days.Select(d => d.textDay.text + " " + d.textReward.text + (d.isSelected ? " (today)" : "") + (d.isCollected ? " (collected)" : ""))));
        int cron = (int)GameDataManager.gameData.currency;
        // Today's entry is the one marked selected; First throws if no entry is.
        Scenes.Tap(days.First(d => d.isSelected));
        Engine.Run(0.2f);
        // Any message box raised by the claim is answered No; with none open, AnswerMessage does
        // nothing.
        AnswerMessage(MessageBoxResult.No);
        Console.WriteLine("Reward shown: " + RewardPanelController.instance.textReward.text);
        Scenes.Press("RewardOkButton");
        Engine.Run(0.5f);
        // Last throws if no notification has been scheduled.
        var notification = Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Last();
        Console.WriteLine("Daily reward claimed: cron " + cron + " -> " + (int)GameDataManager.gameData.currency + ", panel " + panel.viewState
            + "; notification '" + notification.Title + "' in " + notification.Delay.TotalHours.ToString("0.0") + " h");
    }

    static void AnswerMessage(MessageBoxResult answer)
    {
        if (MessageBox.current == null) return;
        Console.WriteLine("Message: " + MessageBox.current.message + " -> " + answer);
        MessageBox.current.Answer(answer);
        Engine.Run(0.5f);
    }

    static void PrintMissions()
    {
        Scenes.Press("MissionButton");
        Engine.Run(0.5f);
        // Slots in the NotAvailable state print as empty, and progress text is added only when its
        // object is active.
        foreach (MissionListItem item in UnityEngine.Object.FindObjectsOfType<MissionListItem>())
            Console.WriteLine("Mission: " + (item.currentState == MissionListItem.State.NotAvailable ? "(empty)" : item.textTitle.text + " - "
                + item.textDescription.text + (item.textProgress.gameObject.activeInHierarchy ? " " + item.textProgress.text : "") + " [" + item.currentState + "]"));
        Scenes.Press("MissionCloseButton");
        Engine.Run(0.5f);
    }

    static void ClaimCompletedMission()
    {
        // PrintMissions closes the menu, so it is pressed open again to claim.
        PrintMissions();
        Scenes.Press("MissionButton");
        Engine.Run(0.5f);
        // First throws if no mission is in the Completed state.
        MissionListItem item = UnityEngine.Object.FindObjectsOfType<MissionListItem>().First(i => i.currentState == MissionListItem.State.Completed);
        int cron = (int)GameDataManager.gameData.currency;
        Scenes.Tap(item.buttonClaim);
        Engine.Run(0.5f);
        Console.WriteLine("Mission reward shown: " + RewardPanelController.instance.textReward.text);
        Scenes.Press("RewardOkButton");
        Engine.Run(1f);
        Console.WriteLine("Mission claimed: cron " + cron + " -> " + (int)GameDataManager.gameData.currency + ", missions now "
            + string.Join(", ", GameDataManager.gameData.MissionRecords.Select(r => r.id)));
        Scenes.Press("MissionCloseButton");
        Engine.Run(0.5f);
    }

    /// <summary>In the Achievements scene: the list, the achievement picked, its reward claimed (a second tap gives nothing).</summary>
    static void ClaimAchievementReward(AchievementId id)
    {
        Scenes.Press("AchievementsButton");
        if (!Scenes.RunUntil("Achievements")) return;
        Engine.Run(1f);
        var list = UnityEngine.Object.FindObjectOfType<AchievementItemListController>();
        Console.WriteLine("Achievements: " + list.listItems.Count + " listed, " + list.listItems.Count(i => !i.isRevealed) + " hidden; "
            + string.Join(", ", list.listItems.Where(i => i.isRevealed && (i.isCompleted || i.textProgress.text != "0%")).Select(i => i.textName.text
            + (i.iconClaimed.activeSelf ? " claimed" : i.iconCompleted.activeSelf ? " completed" : " " + i.textProgress.text))));
        Scenes.Tap(list.listItems.First(i => i.achievementData.id == id));
        var details = UnityEngine.Object.FindObjectOfType<AchievementDetailsPanelController>();
        // The second tap repeats the claim so the printed currency and claim button show whether
        // anything more is given.
        for (int i = 0; i < 2; i++)
        {
            int cron = (int)GameDataManager.gameData.currency;
            Scenes.Tap("AchievementClaimButton");
            Console.WriteLine("Claim " + details.textName.text + " (" + details.textReward.text + "): cron " + cron + " -> " + (int)GameDataManager.gameData.currency
                + ", claim button " + (details.buttonClaim.interactable ? "on" : "off"));
        }
        Scenes.Press("BackButton");
        // Waits for the return from the Achievements scene, so the caller's save printout runs
        // from level selection.
        Scenes.RunUntil("LevelSelection");
    }
}
