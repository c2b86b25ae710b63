/*
 * Tests two end-of-level screens: the rate-app prompt after a win and the ending of world 2's last
 * level. Each rate case checks the URLs opened and the next prompt time. The ending test plays
 * level 75 on a paid pass and follows result, reward, thanks and splash.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    const string Mail = "mailto:feedback@example.com?subject=Mission%20Merdeka%20feedback&body=Tell%20us%20what%20you%20think%20of%20the%20game.";

    [Theory]
    [InlineData(5, new[] { "market://details?id=com.example.game", Mail })]
    [InlineData(3, new[] { Mail })]
    public void RateAppPromptAtAResultOpensTheStoreForFiveStarsElseAsksAgainAMonthLater(int stars, string[] urls)
    {
        TestGame.Fresh();
        // A time one minute in the past makes the prompt due at this result.
        PlayerPrefsExtensions.Set("NextPromptRateAppTime", DateTimeHelper.ConvertDateTimeToUnixTimestamp(DateTime.Now.AddMinutes(-1)).ToString());
        TestGame.Load("World_1_Level_2");
        LevelTests.Win(2);
        var panel = UnityEngine.Object.FindObjectOfType<RateAppPanelController>();
        Assert.Equal(ViewState.Shown, panel.viewState);
        // The panel stands in for the double-reward prompt at this result.
        Assert.Null(MessageBox.current);

        Scenes.Tap("RateAppStar" + stars);
        Assert.Equal(stars, panel.stars.Count(s => s.isOn));
        // Only URLs opened after this count are compared. Five stars open the store, then the
        // mail; three stars open only the mail.
        int opened = Application.openedUrls.Count;
        Scenes.Tap("RateAppRate");
        Engine.Run(0.5f);
        Assert.Equal(ViewState.Closed, panel.viewState);
        MessageBox.current.Answer(MessageBoxResult.Yes);
        Assert.Equal(urls, Application.openedUrls.Skip(opened));

        Assert.False(RateAppPanelController.ShouldPromptRateApp());
        // next is the stored time minus now, in seconds. A month is 31536000 / 12 = 2628000
        // seconds, and the lower bound allows 60 seconds of run time.
        double next = double.Parse(PlayerPrefs.GetString("NextPromptRateAppTime")) - DateTimeHelper.ConvertDateTimeToUnixTimestamp(DateTime.Now);
        // Five stars stop the prompts and leave the time as it was; fewer put the next prompt a month on.
        if (stars == 5) Assert.True(next < 0);
        else Assert.InRange(next, 31536000 / 12 - 60, 31536000 / 12);
    }

    [Fact]
    public void WorldTwosLastLevelEndsInItsEndingAndGivesTheCompletionRewardOnceItsPassIsPaid()
    {
        using (var server = new GameServer())
        {
            TestGame.PlayPaidWorld2Level(server, 75);

            // The goal: the result first, then the reward, then the thanks panel and the splash image.
            LevelTests.Win(2);
            // The ending stays closed at the result. Continue leads to the reward with the costume
            // item, OK to the thanks panel, and after 3 seconds to the splash image.
            EndingViewController ending = UnityEngine.Object.FindObjectOfType<Event_World_2_Level_25_Ending>().endingViewController;
            Assert.Equal(ViewState.Closed, ending.viewState);
            Scenes.Tap("ResultContinue");
            Engine.Run(0.5f);
            Assert.Equal(ViewState.Shown, RewardPanelController.instance.viewState);
            Assert.True(GameDataManager.gameData.playerInventory.ContainsItem("Ali_AgentPatriot"));
            Scenes.Press("RewardOkButton");
            Engine.Run(0.5f);
            Assert.True(ending.thanksPanel.gameObject.activeInHierarchy);
            Engine.Run(3f);
            Assert.False(ending.thanksPanel.gameObject.activeInHierarchy);
            Assert.True(ending.splashImagePanel.gameObject.activeInHierarchy);

            Scenes.Tap("EndingQuit");
            Assert.True(Scenes.RunUntil("LevelSelection"));
            Assert.True(GameDataManager.gameData.IsLevelCompleted(75));
        }
        TestGame.NewProcess();
    }
}
