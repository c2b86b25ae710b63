/*
 * Tests the save file, settings and language choice. ReadSaveFile reads GameData.dat straight from
 * disk, apart from GameDataManager, to check what pause, quit, load and delete actually write.
 * Other tests change volume, control and language settings through their panels. They then restart
 * on the same directory with Program.Start or Scenes.Setup to show each choice is kept.
 * StartLevelAndGetJoystick and OpenSettings are the shared steps that reach a running level or the
 * settings panel.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SaveSettingsLanguageTests
{
    /// <summary>
    /// Reads the save without touching GameDataManager.gameData, so asserts see what was written
    /// rather than what is in memory.
    /// </summary>
    static GameData ReadSaveFile(string dir)
    {
        var data = (GameData)DataSerializer.DeserializeBinaryData(Path.Combine(dir, "GameData.dat"));
        data.OnLoaded();
        return data;
    }

    [Fact]
    public void SaveIsMadeFromTheDefaultsWrittenOnPauseAndReadBack()
    {
        string dir = TestGame.Fresh();
        Assert.True(Program.Start(dir));
        GameData data = GameDataManager.gameData;
        // A new save starts from the defaults, whose only debut character is Ali.
        Assert.Equal(new[] { CharacterId.Ali }, data.DebutCharacters);
        data.currency = 1234;
        // The second of run time before the pause gives the play time checked at the end, at least
        // one second.
        Engine.Run(1f);
        // The pause message alone writes the save; the file already holds 1234 afterwards.
        GameObject.Find("GameDataManager").SendMessage("OnApplicationPause", true);
        Assert.Equal(1234, (int)ReadSaveFile(dir).currency);

        // Zeroing the in-memory value first proves that Load takes 1234 from the file.
        data.currency = 0;
        GameDataManager.Load();
        Assert.Equal(1234, (int)GameDataManager.gameData.currency);
        Assert.True(GameDataManager.gameData.totalPlayTime >= 1f);
    }

    /// <summary>
    /// A play time of 100 against 99 keeps the current data; against 100 it is replaced, so a tie
    /// goes to the incoming save.
    /// </summary>
    [Theory]
    [InlineData(-1f, false)]
    [InlineData(0f, true)]
    public void LoadGameDataKeepsTheLongerPlayTime(float longer, bool replaced)
    {
        TestGame.Fresh();
        GameData current = GameDataManager.gameData;
        current.totalPlayTime = 100f;
        GameData other = GameDataManager.LoadDefaultGameDataInResources();
        other.totalPlayTime = 100f + longer;
        GameDataManager.LoadGameData(other);
        // Assert.Same checks which object is kept, not whether the values are equal.
        Assert.Same(replaced ? other : current, GameDataManager.gameData);
    }

    [Fact]
    public void ASaveThatFailsToReadIsResetWithThePrefs()
    {
        string dir = TestGame.Fresh();
        GameDataManager.gameData.currency = 500;
        GameDataManager.Save();
        GameSettingsManager.Set(GameSettings.Field.VolumeMusic, 0.2f);
        // The file is overwritten with text that is not a save, so the next Load fails to read it.
        File.WriteAllText(Path.Combine(dir, "GameData.dat"), "not a save");

        // The failed load resets the data to currency 0, writes that back to the file, and puts
        // the music volume from 0.2 back to 1.
        GameDataManager.Load();
        Assert.Equal(0, (int)GameDataManager.gameData.currency);
        Assert.Equal(0, (int)ReadSaveFile(dir).currency);
        Assert.Equal(1f, GameSettingsManager.Get<float>(GameSettings.Field.VolumeMusic));
    }

    [Fact]
    public void NothingIsSavedOnceTamperedUntilTheSaveIsDeleted()
    {
        string dir = TestGame.Fresh();
        Assert.True(Program.Start(dir));
        bool raised = false;
        GameDataManager.instance.CheatingDetectedEvent += () => raised = true;
        // Raising detection fires CheatingDetectedEvent and marks the save as tampered.
        ObscuredCheatingDetector.RaiseCheatingDetected();
        Assert.True(raised && GameDataManager.IsGameDataTampered());

        GameDataManager.gameData.currency = 999;
        // Quitting while tampered leaves the file at 0, not at the 999 in memory.
        Engine.Quit();
        Assert.Equal(0, (int)ReadSaveFile(dir).currency);

        // Delete removes the file and clears the tampered flag, while the in-memory data keeps
        // 999, which the next Save writes.
        GameDataManager.Delete();
        Assert.False(File.Exists(Path.Combine(dir, "GameData.dat")));
        Assert.False(GameDataManager.IsGameDataTampered());
        GameDataManager.Save();
        Assert.Equal(999, (int)ReadSaveFile(dir).currency);
    }

    [Fact]
    public void SoundAndMusicAreAppliedAndKeptAfterARestart()
    {
        string dir = TestGame.Fresh();
        Assert.True(Program.Start(dir));
        Engine.Run(1.5f);
        SettingsPanelController panel = OpenSettings();
        panel.sliderVolumeMusic.value = 0.25f;
        panel.sliderVolumeSound.value = 0.5f;
        // A short clip played as a sound lets its source be told apart from the playing music
        // source by clip.
        AudioClip click = AudioClip.Create("Click", 4410, 1, 44100, false);
        AudioManager.PlaySound(click);
        AudioSource[] sources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        // Single fails unless exactly one playing source other than the click matches; that one
        // must carry the music volume.
        Assert.Equal(0.25f, sources.Single(s => s.isPlaying && s.clip != click).volume);
        Assert.Equal(0.5f, sources.Single(s => s.clip == click).volume);

        // Restarting on the same directory and reopening the panel shows both slider values were
        // kept.
        Assert.True(Program.Start(dir));
        panel = OpenSettings();
        Assert.Equal(new[] { 0.25f, 0.5f }, new[] { panel.sliderVolumeMusic.value, panel.sliderVolumeSound.value });
    }

    /// <summary>Level selection's settings button opens the settings panel.</summary>
    static SettingsPanelController OpenSettings()
    {
        Scenes.Press("ButtonSettings");
        return Object.FindObjectOfType<SettingsPanelController>();
    }

    /// <summary>
    /// Loads World 1 Level 2 and steps up to 600 frames of 1/30 s, 20 seconds in all, closing the
    /// tutorial when it shows, until the level has Started with no event running. The cast throws
    /// if the movement adapter is of another kind.
    /// </summary>
    static VirtualJoystick StartLevelAndGetJoystick()
    {
        TestGame.Load("World_1_Level_2");
        for (int i = 0; i < 600 && (GameManager.instance.gameState != GameState.Started || GameEventManager.instance.isProcessingEvent); i++)
        {
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            Engine.Step(1f / 30f);
        }
        return ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
    }

    [Fact]
    public void ControlChoiceFromThePauseMenuIsAppliedAndKeptAfterARestart()
    {
        string dir = TestGame.Fresh();
        VirtualJoystick joystick = StartLevelAndGetJoystick();
        Assert.True(joystick.dynamicControl);
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Scenes.Press("ControlSettingsButton");
        Engine.Run(0.5f);
        ControlSettingsPanelController controls = UIViewSingleton<ControlSettingsPanelController>.instance;
        // The static toggle turns dynamic control off at once, and a sensitivity of 0.75 gives a
        // control range of 5.
        controls.toggleStaticControl.isOn = true;
        controls.sliderSensitivity.value = 0.75f;
        Assert.False(joystick.dynamicControl);
        Assert.Equal(5f, joystick.controlRange);

        // Scenes.Setup on the same directory restarts the game, and the new level's joystick has
        // the same settings.
        Scenes.Setup(dir);
        joystick = StartLevelAndGetJoystick();
        Assert.False(joystick.dynamicControl);
        Assert.Equal(5f, joystick.controlRange);
    }

    [Fact]
    public void JoystickEngagesWhileAnotherFingerHoldsAButton()
    {
        TestGame.Fresh();
        VirtualJoystick stick = StartLevelAndGetJoystick();
        // The stick's region is the left half of the viewport.
        stick.boundsInViewport = new Rect(0f, 0f, 0.5f, 1f);
        // The first finger holds a button on the right; the second touches the stick's region on the left and drags right.
        var button = new Touch { fingerId = 0, position = new Vector2(Screen.width * 0.9f, Screen.height * 0.2f), phase = TouchPhase.Stationary };
        var left = new Vector2(Screen.width * 0.2f, Screen.height * 0.3f);
        // Finger 0 stays at 0.9 of the width, outside the region. Finger 1 begins at 0.2 and moves
        // 0.2 of the width right, to 0.4, still inside.
        Input.SetTouches(button, new Touch { fingerId = 1, position = left, phase = TouchPhase.Began });
        Engine.Step(1f / 30f);
        Input.SetTouches(button, new Touch { fingerId = 1, position = left + new Vector2(Screen.width * 0.2f, 0f), phase = TouchPhase.Moved });
        Engine.Step(1f / 30f);
        // Touches are cleared before the check, so the axis read is the one the drag left, more
        // than 0.5 to the right.
        Input.SetTouches();
        Assert.True(stick.axis.x > 0.5f);
    }

    [Fact]
    public void ChosenLanguageIsKeptAndItsTextsAreUsed()
    {
        string dir = TestGame.Fresh();
        // Malay is picked on the first start; the second start skips language selection and keeps
        // Malay.
        Assert.True(Program.Start(dir, "Malay"));
        Assert.True(Program.Start(dir));
        Assert.DoesNotContain("LanguageSelection", Scenes.entered);
        SettingsPanelController panel = OpenSettings();
        Assert.Equal("Malay", panel.textLanguage.text);
        // Item names come from the current language's texts: Malay here, English after one press
        // of the next-language button.
        Assert.Equal("Ali (Biasa)", ItemDataManager.LoadItemDescription("Ali_Default").name);

        Scenes.Press("NextLanguageButton");
        Assert.Equal("English", LocalizationManager.currentLanguage);
        Assert.Equal("Ali (Standard)", ItemDataManager.LoadItemDescription("Ali_Default").name);
    }

    [Fact]
    public void StoreInMalayListsItsMalayTextsAndBuysAnItem()
    {
        Assert.True(Program.Start(TestGame.Fresh(), "Malay"));
        GameDataManager.gameData.currency = 1000;
        Scenes.Press("ButtonStore");
        Assert.True(Scenes.RunUntil("Store", 10f));
        // Seven consumables are listed, and costume and upgrade names appear in Malay.
        Assert.Equal(7, Object.FindObjectsOfType<ConsumableItemListItem>().Length);
        Assert.Contains("Ejen Patriot", Object.FindObjectsOfType<CostumeListItem>().Select(i => i.textName.text));
        Assert.Contains("HP Maksimum", Object.FindObjectsOfType<UpgradeListItem>().Select(i => i.textName.text));

        ConsumableItemListItem item = Object.FindObjectsOfType<ConsumableItemListItem>().Single(i => i.textName.text == "Pemulihan Kecil");
        // Clicking the item selects it; Buy then spends 100 of the 1000, and the test expects 4 in
        // the inventory.
        item.OnPointerClick(new PointerEventData(EventSystem.current));
        GameObject.Find("ButtonBuyItem").GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        Assert.Equal(900, (int)GameDataManager.gameData.currency);
        Assert.Equal(4, GameDataManager.gameData.playerInventory.GetItem("SmallRecovery").quantity);
    }
}
