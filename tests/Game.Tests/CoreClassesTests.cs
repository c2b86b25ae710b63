/*
 * Drives the game's manager singletons, a view's show and close cycle, the preloading message box,
 * the currency messenger and mission text lookup through the engine. Each test starts from
 * TestGame.Fresh() and advances frames with Engine.Step. Objects are created inside Engine.Build,
 * and results are read from the game's static instances once frames have run.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The core classes' rules (singletons, views, message box, messenger, localisation) through the game's classes.</summary>
public class CoreClassesTests
{
    [Theory]
    [InlineData(typeof(GameSceneManager))]
    [InlineData(typeof(GameDataManager))]
    public void ASecondManagerInASceneDestroysItself(Type manager)
    {
        TestGame.Fresh();
        Component first = null, second = null;
        Engine.Build(() => first = new GameObject("First").AddComponent(manager));
        Engine.Build(() => second = new GameObject("Second").AddComponent(manager));
        Engine.Step();
        // Compared with ==, so a destroyed component counts as null under UnityEngine.Object's
        // equality, although the reference is still held.
        Assert.True(second == null);
        // The cast gives the conditional's two branches one type, as the two instance properties
        // differ in type.
        Assert.Same(first, manager == typeof(GameDataManager) ? (Component)GameDataManager.instance : GameSceneManager.instance);
    }

    static PlayerCronPanelController BuildCronPanel(bool updateOnCurrencyUpdated)
    {
        PlayerCronPanelController panel = null;
        Engine.Build(() =>
        {
            panel = new GameObject("PlayerCronPanel").AddComponent<PlayerCronPanelController>();
            panel.textCronCount = new GameObject("TextCronCount").AddComponent<Text>();
            panel.shouldUpdateOnCurrencyUpdated = updateOnCurrencyUpdated;
            // Left inactive, so Show is what brings the panel up in each test.
            panel.gameObject.SetActive(false);
        });
        return panel;
    }

    [Fact]
    public void AViewGoesThroughShowingShownClosingClosed()
    {
        TestGame.Fresh();
        GameDataManager.gameData.currency = 70;
        PlayerCronPanelController panel = BuildCronPanel(false);
        int ready = 0, closed = 0;
        panel.ViewReadyEvent += () => ready++;
        panel.ViewClosedEvent += () => closed++;

        panel.Show();
        Assert.Equal(ViewState.Showing, panel.viewState);
        Assert.Equal("70", panel.textCronCount.text);
        Engine.Step();
        // A second Show once shown keeps the state and raises no second ready event, so ready ends
        // at 1.
        panel.Show();
        Assert.Equal(ViewState.Shown, panel.viewState);
        panel.Close();
        Assert.Equal(ViewState.Closing, panel.viewState);
        Engine.Step();
        Assert.Equal(ViewState.Closed, panel.viewState);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(new[] { 1, 1 }, new[] { ready, closed });
    }

    [Fact]
    public void TheMessageBoxAnswerReachesThePreloadingRetryPrompt()
    {
        TestGame.Fresh();
        SceneManager.LoadScene("Preloading");
        for (int i = 0; i < 600 && MessageBox.current == null; i++) Engine.Step();
        Assert.Equal("Unable to connect to the server. Retry?", MessageBox.current.message);

        // Yes closes the box at once and leads to another prompt while still in Preloading; No
        // then reaches Splash within 10 seconds.
        MessageBox.current.Answer(MessageBoxResult.Yes);
        Assert.Null(MessageBox.current);
        for (int i = 0; i < 600 && MessageBox.current == null; i++) Engine.Step();
        Assert.Equal("Preloading", Scenes.current);

        MessageBox.current.Answer(MessageBoxResult.No);
        Assert.True(Scenes.RunUntil("Splash", 10f));
    }

    [Fact]
    public void CurrencyUpdatesReachTheCronPanelUntilItIsDestroyed()
    {
        TestGame.Fresh();
        PlayerCronPanelController panel = BuildCronPanel(true);
        panel.Show();
        Engine.Step();
        panel.Close();
        Engine.Step();
        GameDataManager.gameData.AddCurrency(25);
        // Closed but still listening, the panel shows the new total of 25.
        Assert.Equal("25", panel.textCronCount.text);

        // The Text sits on its own GameObject, not a child of the panel, so it outlives the
        // panel's destruction and keeps showing 25 after another 25 is added.
        Text text = panel.textCronCount;
        Object.Destroy(panel.gameObject);
        Engine.Step();
        GameDataManager.gameData.AddCurrency(25);
        Assert.Equal("25", text.text);
    }

    [Theory]
    [InlineData("English", "Destroy 10 Code Droid.")]
    [InlineData("Malay", "Musnahkan 10 Code Droid.")]
    [InlineData("Japanese", "Destroy 10 Code Droid.")]
    public void MissionTextIsLookedUpInTheChosenLanguageElseEnglish(string language, string text)
    {
        TestGame.Fresh();
        Engine.Build(() => new GameObject("MissionManager").AddComponent<MissionManager>());
        Engine.Step();
        LocalizationManager.ChangeLanguage(language);
        try
        {
            Assert.Equal(text, MissionManager.GetMissionInfo("Mission_DestroyCodeDroid").formattedDescription);
        }
        finally
        {
            // Language is static, so it is reset even when the assertion fails, keeping later
            // tests in English.
            LocalizationManager.ChangeLanguage("English");
        }
    }
}
