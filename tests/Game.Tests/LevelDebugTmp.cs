using System;
using System.Linq;
using UnityEngine;
using Xunit;
public class LevelDebugTmp
{
    [Fact]
    public void Dbg()
    {
        AppDomain.CurrentDomain.FirstChanceException += (s, e) => { if (e.Exception is NullReferenceException) Console.WriteLine("NRE: " + e.Exception.StackTrace); };
        TestGame.Fresh();
        TestGame.Load("World_1_Level_3");
        for (int i = 0; i < 300; i++) Engine.Step(1f / 30f);
        var p = PlayerCharactersManager.instance.selectedPlayer.mainCollider;
        foreach (CronBlock cron in UnityEngine.Object.FindObjectsOfType<CronBlock>()) cron.gameObject.SendMessage("OnTriggerEnter", p);
        UnityEngine.Object.FindObjectOfType<LevelGoalTrigger>().gameObject.SendMessage("OnTriggerEnter", p);
        for (int i = 0; i < 300; i++) Engine.Step(1f / 30f);
    }
}
