using System;
using UnityEngine;

/// <summary>
/// Screens that the game's own code opens during the jobs: the rate-app prompt at a level's result, world 1's ending
/// after its last level, and the ELLATEC mission's wave counter.
/// </summary>
public static partial class Program
{
    static bool rateAppPromptDue;

    /// <summary>
    /// A level's result with the rate-app prompt: the first time, the prompt's time (the PlayerPrefs key that the panel's
    /// class reads, in its format) is put a minute in the past, so the result opens the panel; the player rates 5 stars
    /// (the store link opens) and declines the feedback mail. At a later result the prompt no longer shows.
    /// </summary>
    static void ShowResultAndRateApp()
    {
        if (!rateAppPromptDue)
        {
            rateAppPromptDue = true;
            PlayerPrefsExtensions.Set("NextPromptRateAppTime", DateTimeHelper.ConvertDateTimeToUnixTimestamp(DateTime.Now.AddMinutes(-1)).ToString());
        }
        ShowResult();
        var panel = UnityEngine.Object.FindObjectOfType<RateAppPanelController>();
        if (panel == null || panel.viewState != ViewState.Shown)
        {
            Console.WriteLine("Rate app: no prompt at this result");
            return;
        }
        Console.WriteLine("Rate app: panel shown with " + Array.FindAll(panel.stars, s => s.isOn).Length + " stars on");
        Scenes.Tap("RateAppStar5");
        int opened = Application.openedUrls.Count;
        Scenes.Tap("RateAppRate");
        Engine.Run(0.5f);
        Console.WriteLine("Rate app: rated " + panel.starCount + " stars, opened " + string.Join(", ", Application.openedUrls.GetRange(opened, Application.openedUrls.Count - opened))
            + "; panel " + panel.viewState + ", prompt due " + RateAppPanelController.ShouldPromptRateApp());
        AnswerMessage(MessageBoxResult.No);
    }

    /// <summary>
    /// World 1's last level: its goal starts the world's ending, with the ending's dialog, then the result, which the
    /// player continues from; the thanks panel, then the splash image, whose button quits to level selection.
    /// </summary>
    static void PlayWorldEnding()
    {
        PlayToGoal(2);
        var view = UnityEngine.Object.FindObjectOfType<EndingViewController>();
        var dialog = GameUIManager.instance.dialogPanelController;
        string speech = "";
        for (float t = 0f; t < 30f && ((GameWinViewController)GameUIManager.instance.gameWinView).levelResultViewController.viewState != ViewState.Shown; t += 1f / 30f)
        {
            string now = dialog.viewState == ViewState.Closed ? "" : dialog.textSpeech.text;
            if (!now.StartsWith(speech) && speech.Length > 0) Console.WriteLine("Ending dialog: " + speech);
            speech = now;
            Engine.Step(1f / 30f);
        }
        ShowResult();
        Scenes.Tap("ResultContinue");
        AnswerMessage(MessageBoxResult.No);
        for (float t = 0f; t < 10f && !view.thanksPanel.gameObject.activeInHierarchy; t += 1f / 30f) Engine.Step(1f / 30f);
        Console.WriteLine("Ending: thanks panel shown " + view.thanksPanel.gameObject.activeInHierarchy + ", game " + GameManager.instance.gameState);
        for (float t = 0f; t < 10f && !view.splashImagePanel.gameObject.activeInHierarchy; t += 1f / 30f) Engine.Step(1f / 30f);
        Engine.Run(0.5f);
        Console.WriteLine("Ending: splash image shown " + view.splashImagePanel.gameObject.activeInHierarchy + " (alpha " + view.splashImagePanel.alpha + "), thanks panel shown "
            + view.thanksPanel.gameObject.activeInHierarchy + "; quit");
        Scenes.Tap("EndingQuit");
    }

    /// <summary>ELLATEC's wave counter: the player holds on while the scheduled enemy waves come, the counter's text printed as it changes.</summary>
    static void WatchEnemyWaves()
    {
        var spawner = UnityEngine.Object.FindObjectOfType<EnemyWavesSpawner>();
        var text = GameObject.Find("TextEnemyWaveInfo").GetComponent<UnityEngine.UI.Text>();
        string shown = text.text;
        Console.WriteLine("ELLATEC wave counter: " + shown);
        for (float t = 0f; t < 30f && !(spawner.isTriggered && spawner.currentWaveIndex == spawner.totalWaveCount - 1); t += 1f / 30f)
        {
            Engine.Step(1f / 30f);
            if (text.text == shown) continue;
            shown = text.text;
            Console.WriteLine("ELLATEC wave counter: " + shown + " (wave " + (spawner.currentWaveIndex + 1) + " comes)");
        }
    }
}
