/*
 * Exercises the achievement, mission, mission-token and daily-reward flows from a new save: most
 * tests go through Start, which clears the static mission objects and runs Program.Start, then
 * drive the scenes with Scenes and Engine and check both the live GameDataManager.gameData and the
 * save file read back by Saved. The last test skips the start path and calls GameData's
 * daily-reward methods directly on the fresh save's data.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

public class AchievementMissionDailyTests
{
    /// <summary>A new save, then the start path (whose Preloading brings the achievement and mission managers) to level selection.</summary>
    static string Start()
    {
        string dir = TestGame.Fresh();
        // The mission objects list is static: an earlier test's game leaves its objects in it.
        MissionManager.ClearMissionObjects();
        Assert.True(Program.Start(dir));
        return dir;
    }

    /// <summary>
    /// Reads GameData.dat as it sits in the save folder, apart from the live game, and runs
    /// OnLoaded as a loading game would, so a check sees what a new session would start with.
    /// </summary>
    static GameData Saved(string dir)
    {
        var data = (GameData)DataSerializer.DeserializeBinaryData(Path.Combine(dir, "GameData.dat"));
        data.OnLoaded();
        return data;
    }

    [Fact]
    public void AchievementUnlocksOnceWithItsBannerAndItsRewardIsClaimedOnceAndSaved()
    {
        string dir = Start();
        var banner = UnityEngine.Object.FindObjectOfType<AchievementUIManager>().achievementBannerController;
        int shown = 0;
        banner.ViewReadyEvent += () => shown++;

        // A level's result records the first cleared level, then a second one.
        GameDataManager.gameData.SetLevelRecord(1, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("First Steps", banner.textName.text);
        GameDataManager.gameData.SetLevelRecord(2, 0, 0);
        // Four seconds leaves room for a second banner; a count still at 1 means only one banner
        // became ready over both level records.
        Engine.Run(4f);
        Assert.Equal(1, shown);

        Scenes.Press("AchievementsButton");
        Assert.True(Scenes.RunUntil("Achievements"));
        var list = UnityEngine.Object.FindObjectOfType<AchievementItemListController>();
        var details = UnityEngine.Object.FindObjectOfType<AchievementDetailsPanelController>();
        Scenes.Tap(list.listItems.First(i => i.achievementData.id == AchievementId.CompleteLevels_Easy));
        // The easy level-count achievement is not complete after two levels, so claiming it pays
        // nothing and currency stays at the new save's 0.
        details.ClaimReward();
        Assert.Equal(0, (int)GameDataManager.gameData.currency);

        Scenes.Tap(list.listItems.First(i => i.achievementData.id == AchievementId.CompleteLevel_First));
        Scenes.Tap("AchievementClaimButton");
        // This is the second claim of the same achievement, after the claim button's tap; 100
        // rather than 200 shows that only one claim paid.
        details.ClaimReward();
        Assert.Equal(100, (int)GameDataManager.gameData.currency);
        Assert.False(details.buttonClaim.interactable);
        Assert.Equal(new[] { AchievementId.CompleteLevel_First }, Saved(dir).ClaimedAchievements);

        // A new session over the same save: the achievement starts completed and is not reported again.
        Assert.True(Program.Start(dir));
        banner = UnityEngine.Object.FindObjectOfType<AchievementUIManager>().achievementBannerController;
        banner.ViewReadyEvent += () => shown++;
        GameDataManager.gameData.SetLevelRecord(3, 0, 0);
        Engine.Run(1f);
        Assert.Equal(1, shown);
    }

    [Fact]
    public void DestroyedEnemiesCompleteTheMissionWhoseRewardIsGivenOnce()
    {
        string dir = Start();
        Scenes.Press("MissionButton");
        Engine.Run(0.5f);
        // Single fails unless exactly one mission is available on a new save.
        MissionListItem item = UnityEngine.Object.FindObjectsOfType<MissionListItem>().Single(i => i.currentState != MissionListItem.State.NotAvailable);
        Assert.Equal("Droid Hunt", item.textTitle.text);
        Assert.Equal("0/10", item.textProgress.text);
        Scenes.Press("MissionCloseButton");

        // What a destroyed enemy sends (Enemy.OnKilled): a drone does not count, ten droids complete the mission.
        var droid = new GameObject("CodeDroid");
        droid.SetActive(false);
        Enemy enemy = droid.AddComponent<Enemy>();
        enemy.enemyId = EnemyId.CodeDrone;
        Messenger.Broadcast("EnemyDestroyedByPlayer", enemy);
        enemy.enemyId = EnemyId.CodeDroid;
        // With the drone ignored, nine droids leave the count one short of the ten the mission
        // needs.
        for (int i = 0; i < 9; i++) Messenger.Broadcast("EnemyDestroyedByPlayer", enemy);
        Assert.False(GameDataManager.gameData.HasCompletedMission());
        Messenger.Broadcast("EnemyDestroyedByPlayer", enemy);
        Assert.True(GameDataManager.gameData.HasCompletedMission());

        Engine.Run(0.5f);
        Scenes.Press("MissionButton");
        Engine.Run(0.5f);
        Assert.Equal(MissionListItem.State.Completed, item.currentState);
        Scenes.Tap(item.buttonClaim);
        Engine.Run(0.5f);
        Scenes.Press("RewardOkButton");
        Engine.Run(1f);
        // A second tap and a direct ClaimReward after the reward was taken; 300 paid once shows
        // neither of them paid again.
        Scenes.Tap(item.buttonClaim);
        item.ClaimReward();
        Assert.Equal(300, (int)GameDataManager.gameData.currency);
        // Quit writes the save; a claimed mission leaves no record in it.
        Engine.Quit();
        Assert.Empty(Saved(dir).MissionRecords);
    }

    [Fact]
    public void MissionTokensOwedSinceTheGameClosedAreAllCreditedOnLoad()
    {
        string dir = Start();
        // Closed with no token, 1.4 refill periods (of 24 hours) past the refill's end: that end and one full period give two.
        GameDataManager.gameData.missionToken = 0;
        GameDataManager.gameData.missionTokenRefillEndTime = DateTime.Now.AddHours(-24 * 1.4);
        Engine.Quit();
        // Worked count: the refill ended 33.6 hours ago; its end gives one token, the full 24-hour
        // period after it a second, and the remaining 9.6 hours none.
        Assert.Equal(2, Saved(dir).missionToken);
    }

    [Fact]
    public void DailyRewardIsOfferedOnceALevelIsClearedAndGivenOnceADay()
    {
        Start();
        var panel = UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>();
        // No level is cleared yet, so no daily reward is offered.
        Assert.Equal(ViewState.Closed, panel.viewState);

        GameDataManager.gameData.SetLevelRecord(1, 0, 0);
        // The store prompt comes before it, once; the daily reward on the next visit.
        TestGame.Load("LevelSelection");
        Engine.Run(0.5f);
        Assert.Equal(ViewState.Closed, UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>().viewState);
        TestGame.Load("LevelSelection");
        Engine.Run(0.5f);
        panel = UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>();
        Assert.Equal(ViewState.Shown, panel.viewState);
        // Exactly one day is selected, and on a new chain it is the first.
        DailyRewardListItem today = panel.GetComponentsInChildren<DailyRewardListItem>().Single(d => d.isSelected);
        Assert.Equal("Day 1", today.textDay.text);
        Scenes.Tap(today);
        MessageBox.current.Answer(MessageBoxResult.No);
        Scenes.Tap(today);
        // From a currency of 0, a balance equal to one reward shows that exactly one reward was
        // paid over the two taps, the first of which brought a message box answered No.
        Assert.Equal(today.reward.amount, (int)GameDataManager.gameData.currency);
        // The reminder should fall due at 9:00 tomorrow; the scheduled delay is added to now and
        // compared within five seconds.
        Assert.Equal(DateTime.Today.AddDays(1).AddHours(9), DateTime.Now + Notifications.Scheduled.Single(n => n.Id == (int)NotificationId.DailyReward).Delay, TimeSpan.FromSeconds(5));

        TestGame.Load("LevelSelection");
        Engine.Run(0.5f);
        // Today's reward is taken, so the panel stays closed on the next visit.
        Assert.Equal(ViewState.Closed, UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>().viewState);
    }

    [Fact]
    public void DailyRewardChainGoesOnByDayRestartsAfterAMissedDayAndAfterItsLastDay()
    {
        TestGame.Fresh();
        GameData data = GameDataManager.gameData;
        data.SetLevelRecord(1, 0, 0);
        // Setting nextDailyRewardDay to today stands for the next day arriving, which makes a
        // claim possible again; after the last of MaxDailyRewardDays days the index wraps back to
        // 0.
        for (int day = 0; day < GameData.MaxDailyRewardDays; day++)
        {
            Assert.Equal(day, data.GetTodayRewardIndex());
            data.ClaimDailyReward(RewardManager.GetDailyReward(data.selectedDailyRewardSetIndex, day));
            Assert.False(data.CanClaimDailyReward());
            data.nextDailyRewardDay = DateTime.Today;
            Assert.True(data.CanClaimDailyReward());
        }
        Assert.Equal(0, data.GetTodayRewardIndex());

        data.ClaimDailyReward(RewardManager.GetDailyReward(data.selectedDailyRewardSetIndex, 0));
        data.nextDailyRewardDay = DateTime.Today;
        // A chain whose next day is today is unbroken, so the index goes on to 1.
        data.CheckDailyRewardChain();
        Assert.Equal(1, data.GetTodayRewardIndex());
        data.nextDailyRewardDay = DateTime.Today.AddDays(-1);
        // A next day of yesterday means a day was missed, so the chain starts again at 0.
        data.CheckDailyRewardChain();
        Assert.Equal(0, data.GetTodayRewardIndex());
    }
}
