using System;
using System.Linq;
using UnityEngine;

/// <summary>The save game, settings and language jobs. A second run on the same data folder shows the language
/// scene skipped and the save, settings and language of the first run read back.</summary>
public static partial class Program
{
    static partial void RunSettingsJobs()
    {
        bool firstStart = Scenes.entered.Contains("LanguageSelection");

        // Save: made from Resources/Data/DefaultGameData on the first start, read back from the binary file after that.
        Console.WriteLine("Save: " + (firstStart ? "new from DefaultGameData" : "read back") + ", play time " + GameDataManager.gameData.totalPlayTime.ToString("0.00") + " s, cron " + (int)GameDataManager.gameData.currency);

        // Language: chosen in the language scene on the first start, kept after that; texts come from its strings.
        ItemDescription description = ItemDataManager.LoadItemDescription("Ali_Default");
        Console.WriteLine("Language: " + LocalizationManager.currentLanguage + (firstStart ? " (chosen)" : " (kept, LanguageSelection skipped)") + ", Ali_Default is \"" + (description != null ? description.name : "?") + "\"");

        // Settings: level selection's settings button opens the panel with the kept volumes; new ones are applied to the
        // scene's music and the sounds.
        BackgroundMusicController music = BackgroundMusicController.instance;
        Engine.Run(1.5f);
        Scenes.Press("ButtonSettings");
        var panel = UnityEngine.Object.FindObjectOfType<SettingsPanelController>();
        Console.WriteLine("Settings: music " + panel.sliderVolumeMusic.value + ", sound " + panel.sliderVolumeSound.value + ", language " + panel.textLanguage.text + (firstStart ? "" : " (kept)"));
        panel.sliderVolumeMusic.value = 0.25f;
        panel.sliderVolumeSound.value = 0.5f;
        AudioClip click = AudioClip.Create("Click", 4410, 1, 44100, false);
        AudioManager.PlaySound(click);
        AudioSource[] sources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        Console.WriteLine("Settings: music playing at " + sources.Where(s => s.isPlaying && s.clip == music.musicClip).Select(s => s.volume).FirstOrDefault() + ", sound at " + sources.First(s => s.clip == click).volume);
        Scenes.Press("ButtonCloseSettings");
        Engine.Step();

        // Control settings from a level's pause menu: the kept choice is applied to the joystick from the start, a new one at once.
        Scenes.Press("World1");
        Engine.Run(0.5f);
        if (ChooseLevel(1))
        {
            StartLevel();
            VirtualJoystick joystick = ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
            Console.WriteLine("Controls: joystick " + (joystick.dynamicControl ? "dynamic" : "static") + ", range " + joystick.controlRange + (firstStart ? "" : " (kept)"));
            Scenes.Tap("PauseButton");
            Engine.Run(0.5f);
            Scenes.Press("ControlSettingsButton");
            Engine.Run(0.5f);
            ControlSettingsPanelController controls = UIViewSingleton<ControlSettingsPanelController>.instance;
            controls.toggleStaticControl.isOn = true;
            controls.sliderSensitivity.value = 0.75f;
            Console.WriteLine("Controls: static chosen, sensitivity 0.75: joystick " + (joystick.dynamicControl ? "dynamic" : "static") + ", range " + joystick.controlRange);
            Scenes.Press("ButtonCloseControlSettings");
            Scenes.Tap("Quit");
            Scenes.RunUntil("LevelSelection");
        }

        // Pause: the progress is saved in the binary format.
        GameObject.Find("GameDataManager").SendMessage("OnApplicationPause", true);
        var saved = DataSerializer.DeserializeBinaryData(System.IO.Path.Combine(Application.persistentDataPath, "GameData.dat")) as GameData;
        Console.WriteLine("Save: written on pause, play time " + (saved != null ? saved.totalPlayTime.ToString("0.00") + " s" : "unreadable"));
    }
}
