using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static LevelListItem Item(int level)
    {
        return Object.FindObjectsOfType<LevelListItem>().First(i => i.level == level);
    }

    static Collider Player { get { return PlayerCharactersManager.instance.selectedPlayer.mainCollider; } }

    static void Touch(Component target, Collider other)
    {
        target.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.1f);
    }

    /// <summary>Steps until the level has started and its intro events ended, closing tutorials as the player does.</summary>
    static void Start()
    {
        for (int i = 0; i < 600 && (GameManager.instance.gameState != GameState.Started || GameEventManager.instance.isProcessingEvent); i++)
        {
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            Engine.Step(1f / 30f);
        }
        Assert.Equal(GameState.Started, GameManager.instance.gameState);
        Assert.False(GameManager.instance.isPaused);
    }

    [Fact]
    public void LevelChosenFromTheListIsWonAndUnlocksTheNext()
    {
        TestGame.Fresh();
        TestGame.Load("LevelSelection");
        Scenes.Press("World1");
        Engine.Run(0.5f);
        Assert.False(Item(1).isLocked);
        Assert.True(Item(2).isLocked);

        Scenes.Tap(Item(2));
        Engine.Run(0.5f);
        Assert.Equal("LevelSelection", Scenes.current);

        Scenes.Tap(Item(1));
        Engine.Run(0.5f);
        Scenes.Press("StartLevel");
        Assert.True(Scenes.RunUntil("World_1_Level_1"));
        Start();
        foreach (CronBlock cron in Object.FindObjectsOfType<CronBlock>()) Touch(cron, Player);
        Touch(Object.FindObjectOfType<LevelGoalTrigger>(), Player);
        Assert.Equal(GameState.Completed, GameManager.instance.gameState);
        Engine.Run(6f);

        LevelRecord record = GameDataManager.gameData.GetLevelRecord(1);
        Assert.Equal(3, record.stars);
        Assert.Equal(20, (int)GameDataManager.gameData.currency);
        Scenes.Tap("ResultContinue");
        Assert.True(Scenes.RunUntil("LevelSelection"));
        Engine.Run(0.5f);
        Assert.False(Item(2).isLocked);
        Assert.True(Item(3).isLocked);
    }
}
